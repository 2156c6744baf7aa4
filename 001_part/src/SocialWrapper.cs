/*
 * Keeps one instance that survives scene loads: Awake names the object after the class, marks it
 * DontDestroyOnLoad and points singleton at itself, so a later Awake replaces it. never and rateit
 * also store ratemedisabled = 1.
 */
using UnityEngine;

public class SocialWrapper : MonoBehaviour {

    public static SocialWrapper singleton = null;

    void Awake() {
        gameObject.name = GetType().ToString();
        GameObject.DontDestroyOnLoad( gameObject );
        singleton = this;
    }

    public static void checkShowReviewDialog(int _appId) { }

    private void never() { 
                  PlayerPrefs.SetInt("ratemedisabled", 1);
                  TorlafenBinding._TorlafenStopBanner(false);}
    private void later() {
                  TorlafenBinding._TorlafenStopBanner(false);}
    private void rateit() { PlayerPrefs.SetInt("ratemedisabled", 1);
                  TorlafenBinding._TorlafenStopBanner(false);}
}
