/*
 * Keeps a single instance across scene loads. The first Awake sets the static flag and calls
 * DontDestroyOnLoad; any later copy destroys itself at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotificationScript : MonoBehaviour
{
    static bool exist = false;
    void Awake()
    {
        if (!exist)
        {
            exist = true;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    int notifications_time = 0;
    int time_between_launch = 0;
    int notificationID_day1;
    int notificationID_day3;
    int notificationID_day7;
    int notificationID_day21;
    string language;
    string meow = "Meow";

    void Start()
    {
   
    }
}
