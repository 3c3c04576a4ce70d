/*
 * A blocking overlay prefab that is loaded from Resources the first time it is needed. Show stores
 * a callback; the close button runs it, clears the static instance and destroys the object, so the
 * next Instance access creates a fresh copy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BlockInput : MonoBehaviour
{
    private const string RESOURCE_PATH = "BlockInput";

    public Button btnClose;

    private Action onCloseCallback;

    private static BlockInput _instance;

    /// <summary>
    /// Creates the object only on first access or after a close has reset _instance.
    /// </summary>
    public static BlockInput Instance {
        get {
            if (_instance == null) {
                var obj = Instantiate (Resources.Load (RESOURCE_PATH)) as GameObject;
                DontDestroyOnLoad (obj);
                _instance = obj.GetComponent <BlockInput> ();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Adding the listener on enable and removing it on disable keeps it from being attached twice.
    /// </summary>
    void OnEnable ()
    {
        btnClose.onClick.AddListener (OnClickButtonClose);
    }

    void OnDisable ()
    {
        btnClose.onClick.RemoveListener (OnClickButtonClose);
    }
        
    void OnClickButtonClose ()
    {
        if (onCloseCallback != null)
            onCloseCallback ();
        
        _instance = null;
        Destroy (gameObject);
    }

    public void Show (Action onCloseCallback)
    {
        this.onCloseCallback = onCloseCallback;
    }
}
