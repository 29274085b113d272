using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Facebook.Unity;

public class NuestraPubliBotonController : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }


    /// <summary>
    /// Reports the more-apps click, then opens the web ad without the interval check.
    /// </summary>
    public void appDelDia()
    {
        FaceBookEventsScript.instance.Publi("click_moreapps", 1);
        AdsController.instance.LaunchNuestroInter();
    }


}
