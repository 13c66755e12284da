using UnityEngine;

public class StartScreen : MonoBehaviour{
    [SerializeField] private Transform Start;
    [SerializeField] private Transform GameOver;
    [SerializeField] private Transform YourScore;
  
    private bool is1stTime;
    private void Awake() {
        is1stTime = true;

    }

    private void OnEnable()
    {
        Start.gameObject.SetActive(false);
        GameOver.gameObject.SetActive(false);
        YourScore.gameObject.SetActive(false);
        if (is1stTime)
        {
          Start.gameObject.SetActive(true);
        }
        else
        {
        
                GameOver.gameObject.SetActive(true);
                YourScore.gameObject.SetActive(true);
           

          
        }

        PrintHelper.instance.HideByName("MoreGame");
        PrintHelper.instance.HideByName("_RateGame");
        PrintHelper.instance.HideByName("ShareGame");

    }

    void ShowPromotion() {
#if UNITY_ANDROID && !UNITY_EDITOR
        using(AndroidJavaClass  systemClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
                    using (AndroidJavaObject  currentActivity = systemClass.GetStatic<AndroidJavaObject> ("currentActivity"))
                    {
                        currentActivity.Call ("showPromoActivity");
                    }
        }
#endif
        
    }
    public void Set1stTime() {
        is1stTime = false;
    }

    public bool Get1stTime() {
        return is1stTime;
    }

  
}
