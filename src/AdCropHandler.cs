/*
 * Singleton component whose Init, Start and Show methods perform no work.
 */
using UnityEngine;

public class AdCropHandler : MonobehavourSingleton<AdCropHandler>
{
    protected override void Init()
    {
    }

    public void Start()
    {
    }

    public void Show()
    {
    }
}
