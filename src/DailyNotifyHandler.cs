/*
 * Wraps a native Android notification plugin: Init creates and initializes the Java object, and
 * SetNotifyAppearance passes a title and body to it.
 */
using UnityEngine;

public class DailyNotifyHandler : MonobehavourSingleton<DailyNotifyHandler>
{       
    private AndroidJavaObject notifier;

    protected override void Init ()
    {
        notifier = new AndroidJavaObject ("com.dalvirex.dailynotify.DailyNotifyPlugin");
        notifier.Call ("Init");
    }

    public void SetNotifyAppearance (string title, string content)
    {
        // Does nothing if Init never created the object.
        if (notifier == null)
            return;
        notifier.Call ("SetNotifyAppearance", title, content);
    }

}
