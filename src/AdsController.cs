/*
 * Runs the app's banner and interstitial ads as one persistent object, choosing among the "Admob"
 * (Google Mobile Ads), "Facebook" (Audience Network) and "Nuestra" (an in-app web view) networks
 * in the order given by cascades read from GetJSON. Each scene change, and each call to
 * HideOnViewChanged, hides the current banner. It then either asks for a banner from the first
 * cascade entry, or keeps hiding banners every 0.1 s on banner-free views, while failed banner
 * loads step down the cascade through BannerNoCargado. Interstitials are preloaded two seconds
 * after Start and shown by ShowInterstitialAds at most once per CommonADS.tiempoEntreInters
 * seconds, timed through a PlayerPrefs stamp. Web ads are built in StartWebView and closed through
 * the bar OnGUI draws. A PlayerPrefs "publicidad" value of 1 blocks the scene-driven banner
 * requests, the preload and ShowInterstitialAds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using AudienceNetwork;
using GoogleMobileAds.Api;
using System.IO;

public class AdsController : MonoBehaviour
{

    //DATO:Patronsingleton
    public static AdsController instance;

    /// <summary>
    /// Index into the banner cascade for fallback; reset to 0 after each new banner request.
    /// </summary>
    private int RedBannerActual;
    private AdView adView;
    /// <summary>
    /// Audience Network interstitial; isLoaded is set from its load callback and cleared when it is
    /// shown, so ShowInterstitialAds shows it only once per load.
    /// </summary>
    private AudienceNetwork.InterstitialAd interstitialAd;
    private bool isLoaded;

    //INTERSTITIAL
    private BannerView bannerView;
    private GoogleMobileAds.Api.InterstitialAd interstitial;
    /// <summary>
    /// Built once in Start and reused by every AdMob banner load; RequestInterstitial builds its
    /// own.
    /// </summary>
    AdRequest request;

    //CONTROL TIEMPO ENTRE INTERS
    DateTime currentDate;
    DateTime oldDate;
    /// <summary>
    /// Raw PlayerPrefs "timespan" text: a DateTime.ToBinary value as a decimal string, or empty
    /// before the first interstitial.
    /// </summary>
    string lanzamientoAnterior;

    //NUESTRA
    string Url;
    /// <summary>
    /// Address or StreamingAssets path of the current web ad; also the source of the event names
    /// sent on show and click.
    /// </summary>
    WebViewObject webViewObject;
    /// <summary>
    /// Set at the end of StartWebView once the web ad is laid out; OnGUI draws the close bar only
    /// while it is true and the ad is not a banner.
    /// </summary>
    bool publiShowing = false;
    //GUI
    [Header("GUI")]
    public Texture XButtonTexture;
    public GUISkin myGUI;
    bool isBanner = false;
    public bool isLandscapeApp = false;
    /// <summary>
    /// Keeps the click event of a web ad from being sent more than once; cleared when the ad is
    /// closed or hidden.
    /// </summary>
    bool showingNuestroInter = false;

    //ID's
    string AndroidBannerID = CommonADS.ANDROIDBannerID;
    string AndroidInterstitialID = CommonADS.ANDROIDInterstitialID;



    string FaceAndroidBannerID = CommonADS.ANDROIDFacebookBannerID;
    string FaceAndroidInterstitialID = CommonADS.ANDROIDFacebookInterstitialID;



    //UTILIZADO DESDE FUERA
    public void HideOnViewChanged(bool valor)
    {
        // With no connection nothing is hidden or requested, so a banner already on screen stays.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {

            bool esInicial = false;
            HideBanner();
            if (PlayerPrefs.GetInt("publicidad", 0) != 1)
            {
                CancelInvoke("HideBannerEscena");
                // A true valor is handled like a scene listed in CommonADS.EscenasSinBanner:
                // banners are hidden again every 0.1 s until the next call or scene change cancels
                // it.
                esInicial = valor;
                if (!esInicial)
                {
                    AskForBanner();
                    RedBannerActual = 0;
                }
                else
                {
                    InvokeRepeating("HideBannerEscena", 0f, 0.1f);
                }
            }


        }

    }
    //ACCIONES ESCENA NUEVA CARGADA
    void OnSceneChanged(Scene previousScene, Scene newScene)
    {

        if (Application.internetReachability != NetworkReachability.NotReachable)

        {

            bool esInicial = false;
            HideBanner();




            if (PlayerPrefs.GetInt("publicidad", 0) != 1)
            {
                CancelInvoke("HideBannerEscena");
                // Any match among the listed scene names marks the new scene as banner-free.
                for (int i = 0; i < CommonADS.EscenasSinBanner.Length; i++)
                {
                    if (SceneManager.GetActiveScene().name == CommonADS.EscenasSinBanner[i])
                    {
                        esInicial = true;
                    }
                }
                if (!esInicial)
                {
                    AskForBanner();
                    RedBannerActual = 0;
                }
                else
                {
                    // The repeat keeps hiding banners whose loads finish after this point, until
                    // the next scene change cancels it.
                    InvokeRepeating("HideBannerEscena", 0f, 0.1f);
                }
            }
        }

    }


    //INICIO FUNCIONES BASICAS-----------------------------------------------------//

    void Awake()
    {

        // Keeps the first instance and destroys later copies, which return before subscribing.
        if (instance == null)
            instance = this;
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }

        // Only the surviving instance subscribes, so each scene change reaches OnSceneChanged
        // once.
        SceneManager.activeSceneChanged += OnSceneChanged;

        DontDestroyOnLoad(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        if (PlayerPrefs.GetInt("publicidad", 0) != 1)
        {
            request = new AdRequest.Builder().Build();
            StartCoroutine(AskForInter());
        }
    }




    private IEnumerator AskForInter()
    {
        // The cascade is read from GetJSON only after this two-second wait.
        yield return new WaitForSeconds(2.0f);
        int numRedes = GetJSON.instance.getNumRedes();
        int[] cascadaInters = GetJSON.instance.getCascadaInter();
        string[] redesNombres = GetJSON.instance.getRedesNombres();
        bool redCorrecta = false;
        // cargaPubliInter returns true for every known name, so only the first recognised network
        // of the cascade is preloaded; for "Nuestra" nothing is loaded ahead, since the web view
        // is built when shown.
        for (int i = 0; i < numRedes; i++)
        {
            if (!redCorrecta)
            {
                string red = redesNombres[cascadaInters[i]];
                redCorrecta = cargaPubliInter(red);
            }
        }

    }



    bool cargaPubliInter(string interName)
    {
        if (interName == "Admob")
        {
            RequestInterstitial();
            return true;
        }
        else if (interName == "Facebook")
        {
            LoadFacebookInter();
            return true;
        }
        else if (interName == "Nuestra")
        {
            return true;
        }
        // Unknown names let the cascade try the next entry.
        return false;
    }



    void RequestInterstitial()
    {
        string adUnitId = AndroidInterstitialID;

        // Initialize an InterstitialAd.
        this.interstitial = new GoogleMobileAds.Api.InterstitialAd(adUnitId);

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        this.interstitial.LoadAd(request);
    }

    private void InterstitialOnClosed(object sender, EventArgs e)
    {
        interstitial.Destroy();
        interstitial.LoadAd(request);
    }
    void LoadFacebookInter()
    {
        string placementId = FaceAndroidInterstitialID;
        this.interstitialAd = new AudienceNetwork.InterstitialAd(placementId);
        this.interstitialAd.Register(gameObject);

        // Set delegates to get notified on changes or when the user interacts with the ad.
        this.interstitialAd.InterstitialAdDidLoad = (delegate ()
        {
            Debug.Log("Interstitial ad loaded.");
            this.isLoaded = true;
        });
        this.interstitialAd.InterstitialAdDidFailWithError = (delegate (string error)
        {
            Debug.Log("Interstitial ad failed to load with error: " + error);

            // A failed Audience Network load falls back to an AdMob interstitial, which
            // ShowInterstitialAds can show when it reaches "Admob" in the cascade.
            RequestInterstitial();
        });
        this.interstitialAd.InterstitialAdWillLogImpression = (delegate ()
        {
            Debug.Log("Interstitial ad logged impression.");
        });
        this.interstitialAd.InterstitialAdDidClick = (delegate ()
        {
            Debug.Log("Interstitial ad clicked.");
        });

        // Initiate the request to load the ad.
        this.interstitialAd.LoadAd();
    }

    public void LaunchNuestroInter()
    {
        isBanner = false;
        Url = GetJSON.instance.getInterstitial();
        // The coroutine is started by name and reads Url, so Url has to be set before this line.
        StartCoroutine("StartWebView");
        //Enviamos evento para notificar de que ha llegado una inter
        string DominioNeto = "https://galmeraapp.com.es/publi/htmls/";

        // The event name is the ad address without that prefix, with dots turned into underscores.
        // A page "promo.html" under the prefix gives "inter_mostrado-promo_html".
        string EventURL = Url.Replace(DominioNeto, string.Empty);

        string Event = EventURL.Replace(".", "_");

        string EventPublicidad = "inter_mostrado-" + Event;

        FaceBookEventsScript.instance.Publi(EventPublicidad, 1);
    }

    public void ShowInterstitialAds()
    {
        if (PlayerPrefs.GetInt("publicidad", 0) != 1)
        {

            bool primerVezInter = false;
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                // The networks are tried in cascade order and the first one ready is shown: AdMob
                // and Audience Network only when already loaded, the web ad always.
                int numRedes = GetJSON.instance.getNumRedes();
                int[] cascadaInters = GetJSON.instance.getCascadaInter();
                string[] redesNombres = GetJSON.instance.getRedesNombres();

                lanzamientoAnterior = PlayerPrefs.GetString("timespan", string.Empty);
                //Comprobamos si no se ha insertado nada en la clave "timespan" 				
                if (lanzamientoAnterior == string.Empty)
                {
                    // On a first call the stamp is written as now, which would give a gap of about
                    // zero, so primerVezInter lets this call bypass the gap check.
                    PlayerPrefs.SetString("timespan", System.DateTime.Now.ToBinary().ToString());
                    primerVezInter = true;
                }
                //Recogemos el valor almacenado anteriormente y lo convertimos a fecha 
                long temp = Convert.ToInt64(PlayerPrefs.GetString("timespan"));
                oldDate = DateTime.FromBinary(temp);
                //Tomámos la fecha actual			
                currentDate = System.DateTime.Now;
                //Restamos los valores de la fecha. 

                int differenceInSeconds = (int)currentDate.Subtract(oldDate).TotalSeconds;
                //Si es mayor que el tiempo entre inters mostramos el interstitial 

                if (differenceInSeconds > CommonADS.tiempoEntreInters || primerVezInter)
                {
                    bool mostradaPublicidad = false;
                    for (int i = 0; i < numRedes; i++)
                    {
                        if (!mostradaPublicidad)
                        {
                            string red = redesNombres[cascadaInters[i]];
                            if (red == "Admob")
                            {
                                if (interstitial != null && interstitial.IsLoaded())
                                {
                                    //TimeControl

                                    interstitial.Show();
                                    // A new AdMob interstitial is requested straight away, so a
                                    // later call can find one loaded.
                                    RequestInterstitial();
                                    mostradaPublicidad = true;
                                    // The stamp is refreshed only when an ad was actually shown,
                                    // so the gap counts from the last show.
                                    PlayerPrefs.SetString("timespan", System.DateTime.Now.ToBinary().ToString());
                                }

                            }
                            else if (red == "Facebook")
                            {
                                if (isLoaded)
                                {
                                    //TimeControl

                                    interstitialAd.Show();
                                    isLoaded = false;
                                    // The Audience Network ad is reloaded at once for the next
                                    // call.
                                    LoadFacebookInter();
                                    mostradaPublicidad = true;
                                    PlayerPrefs.SetString("timespan", System.DateTime.Now.ToBinary().ToString());
                                }
                            }
                            else if (red == "Nuestra")
                            {
                                //Tenemos mostrar la nuestra

                                LaunchNuestroInter();
                                mostradaPublicidad = true;
                                PlayerPrefs.SetString("timespan", System.DateTime.Now.ToBinary().ToString());
                            }
                        }
                    }
                    // A first call that showed nothing leaves the next call a first call too.
                    if (!mostradaPublicidad && primerVezInter)
                    {
                        PlayerPrefs.SetString("timespan", string.Empty);
                    }



                }
            }
        }

    }



    private void AskForBanner()
    {
        int[] cascadaBanner = GetJSON.instance.getCascadaBanner();
        string[] redesNombres = GetJSON.instance.getRedesNombres();
        // A new banner always starts at cascade entry 0; later entries are reached only through
        // BannerNoCargado.
        string redBanner = redesNombres[cascadaBanner[0]];
        cargaPubliBanner(redBanner);
    }


    void cargaPubliBanner(string bannerName)
    {
        if (bannerName == "Admob")
        {
            // The AdMob view is created again only after a failed load; otherwise it is shown again,
            // since HideBanner hides it rather than destroying it.
            if (bannerView == null)
            {
                RequestBanner();
            }
            else
            {
                bannerView.Show();
            }
        }
        else if (bannerName == "Facebook")
        {
            // A new Audience Network view is built on every request; HideBanner disposes the
            // previous one.
            LoadFacebookBanner();

        }
        else if (bannerName == "Nuestra")
        {
            // Reached only when no AdMob banner view exists, which is what LaunchNuestroBanner
            // checks for.
            LaunchNuestroBanner();
        }
    }

    private void BannerNoCargado()
    {
        int numRedes = GetJSON.instance.getNumRedes();
        // Each failure moves to the next network of the banner cascade, up to the last one. With 3
        // networks it tries cascade entry 1, then 2, then stops.
        if (RedBannerActual < numRedes - 1)
        {
            RedBannerActual = RedBannerActual + 1;
            string[] redesNombres = GetJSON.instance.getRedesNombres();
            string redBanner = redesNombres[GetJSON.instance.getCascadaBanner()[RedBannerActual]];
            cargaPubliBanner(redBanner);
        }
    }

    private void HideBanner()
    {
        if (bannerView != null)
        {
            // The AdMob banner is only hidden, so cargaPubliBanner can show the same view again.
            bannerView.Hide();
        }
        if (adView != null)
        {

            adView.Dispose();
        }
        if (webViewObject != null)
        {
            // This destroys the web view whether it holds a banner or an interstitial.
            Destroy(webViewObject.gameObject);
        }
        // Destroyed here or with the scene that held it, the web ad ends as the close bar ends it.
        if (publiShowing && isLandscapeApp && !isBanner)
        {
            Screen.orientation = ScreenOrientation.Landscape;
        }
        showingNuestroInter = false;
        publiShowing = false;
    }

    private void HideBannerEscena()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }
        if (adView != null)
        {

            adView.Dispose();
        }
        // The web view is destroyed here only when it holds a banner, so a web interstitial opened
        // on a banner-free view survives the 0.1 s repeats.
        if (webViewObject != null && isBanner)
        {
            Destroy(webViewObject.gameObject);
        }
    }

    //Función miembro de nuestro controlador.

    void LoadFacebookBanner()
    {

        // Aquí se declara el id de la publicidad
        string placementId = FaceAndroidBannerID;
        this.adView = new AdView(placementId, AudienceNetwork.AdSize.BANNER_HEIGHT_50);
        this.adView.Register(gameObject);


        // Delegados para los distintos eventos
        this.adView.AdViewDidLoad = (delegate ()
        {
            Debug.Log("Ad view loaded.");
            // The view is placed 50 units above the bottom edge, matching its 50-high size, so it
            // sits at the foot of the screen.
            this.adView.Show(AudienceNetwork.Utility.AdUtility.height() - 50);

        });
        this.adView.AdViewDidFailWithError = (delegate (string error)
        {
            Debug.Log("XCODE CUSTOM DEBUG -> LoadFacebookBanner  adView.AdViewDidFailWithError " + error);
            // The failed view is disposed before the cascade moves on, so only one Audience
            // Network view is live.
            this.adView.Dispose();
            BannerNoCargado();
        });
        this.adView.AdViewWillLogImpression = (delegate ()
        {
            Debug.Log("Ad view logged impression.");
        });
        this.adView.AdViewDidClick = (delegate ()
        {
            Debug.Log("Ad view clicked.");
        });

        // Carga de la publicidad
        this.adView.LoadAd();


    }


    void RequestBanner()
    {
        if (PlayerPrefs.GetInt("publicidad", 0) != 1)
        {

            string adUnitId = AndroidBannerID;

            // Create a smart banner at the bottom of the screen.
            this.bannerView = new BannerView(adUnitId, GoogleMobileAds.Api.AdSize.SmartBanner, AdPosition.Bottom);

            // Called when an ad request has successfully loaded.
            this.bannerView.OnAdLoaded += this.BannerOnLoaded;

            // Called when an ad request failed to load.
            this.bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;

            // Uses the request built in Start; RequestBanner runs only after Start has built it,
            // because the "publicidad" check here is the same one Start made.
            this.bannerView.LoadAd(request);
        }
    }

    private void HandleAdFailedToLoad(object sender, EventArgs e)
    {
        Debug.Log("XCODE CUSTOM DEBUG -> AdmobAdFailedToLoad ");
        // The failed view is destroyed, so a later request loads a new one and a web banner may
        // take its place.
        bannerView.Destroy();
        bannerView = null;
        BannerNoCargado();
    }


    void BannerOnLoaded(object sender, EventArgs e)
    {
        bannerView.Show();
    }



    public void LaunchNuestroBanner()
    {
        if (bannerView == null)
        {
            // isBanner picks the bottom-strip layout in StartWebView and keeps OnGUI from drawing
            // the close bar.
            isBanner = true;

            Url = GetJSON.instance.getBanner();
            StartCoroutine("StartWebView");
        }

    }


    void NuestroInterClickado()
    {
        // Same name scheme as LaunchNuestroInter with a "click_inter-" prefix. It runs for clicks
        // on web banners too, since both kinds share the StartWebView callback.
        string DominioNeto = "https://galmeraapp.com.es/publi/htmls/";

        string EventURL = Url.Replace(DominioNeto, string.Empty);

        string Event = EventURL.Replace(".", "_");

        string EventPublicidad = "click_inter-" + Event;

        FaceBookEventsScript.instance.Publi(EventPublicidad, 1);
    }
    IEnumerator StartWebView()
    {
        if (webViewObject != null)
        {
            // Only one web view exists at a time; a new banner or interstitial replaces the old
            // one.
            Destroy(webViewObject.gameObject);


        }

        webViewObject = new GameObject("WebViewObject").AddComponent<WebViewObject>();
        bool inyectado = false;
        // The page loaded callback below sends a "ua=" message, and that first message injects the
        // click listeners. A click then comes back as "clicked".
        webViewObject.Init((msg) =>
        {
            Debug.Log($"CallFromJS[{msg}]");
            // The scripts go in on the page's first message only: the one below sends a message
            // itself, and each round would add click listeners again.
            if (!inyectado)
            {
                inyectado = true;
                webViewObject
                .EvaluateJS("Unity.call('ua=' + navigator.userAgent)");

                //Cuando se clickka el link
                webViewObject.EvaluateJS(@"document.body.addEventListener('click',function() {
                                                                                        Unity.call('clicked');
                                                                                  });");

                webViewObject.EvaluateJS(@"window.addEventListener('load', function() {   window.addEventListener('click', function() {       Unity.call('clicked');   }, false);}, false);");
            }

            // The click event is reported only once until the ad is closed.
            if (msg == "clicked" && !showingNuestroInter)
            {
                showingNuestroInter = true;
                NuestroInterClickado();
            }
        },
        false,
        "",
        err =>
            {
                Debug.Log($"CallOnError[{err}]");
            },
            null,
            ld =>
            {
                Debug.Log($"CallOnLoaded[{ld}]");
                webViewObject.EvaluateJS("Unity.call('ua=' + navigator.userAgent)");
            });

        if (isBanner)
        {
            // The banner is one fourteenth of the screen height and keeps a 320:50 shape. On a
            // 1080x1920 screen: height 137, width 876, side margins 102 and a top margin of 1783,
            // leaving a centred strip at the bottom.
            int height = Screen.height / 14;
            int width = height * 320 / 50;
            //Calculamos la mitad de la screen
            int sides = (Screen.width - width) / 2;
            //Ponemos los márgenes
            webViewObject.SetMargins(sides, Screen.height - height, sides, 0);

        }
        else
        {
            if (isLandscapeApp)
            {
                // The top margin is read from Screen.width while the screen is still landscape.
                // That long side becomes the height in portrait, so the margin matches the
                // Screen.height/16 bar that OnGUI draws.
                Screen.orientation = ScreenOrientation.Portrait;
                webViewObject.SetMargins(0, Screen.width / 16, 0, 0);
            }
            else
            {

                // The top margin leaves room for the close bar OnGUI draws, which is the same
                // Screen.height/16 high.
                webViewObject.SetMargins(0, Screen.height / 16, 0, 0);
            }
        }
        webViewObject.SetVisibility(true);

        // Addresses starting with "http" load directly; anything else is a page under
        // StreamingAssets.
        if (Url.StartsWith("http"))
        {
            webViewObject.LoadURL(Url.Replace(" ", "%20"));
        }
        else
        {
            var exts = new string[]{
        ".jpg",
        ".js",
        ".html"  // should be last
    };
            // The loop stops after loading the page, so the image and script files next to it are
            // copied to persistentDataPath first, where the loaded page can reach them.
            foreach (var ext in exts)
            {
                var url = Url.Replace(".html", ext);
                var src = System.IO.Path.Combine(Application.streamingAssetsPath, url);
                var dst = System.IO.Path.Combine(Application.persistentDataPath, url);
                byte[] result = null;
                // A StreamingAssets path holding "://" cannot be read with File, so it is fetched
                // through WWW, which makes the coroutine wait across frames.
                if (src.Contains("://"))
                {  // for Android
                    var www = new WWW(src);
                    yield return www;
                    result = www.bytes;
                    www.Dispose();
                }
                else
                {
                    result = System.IO.File.ReadAllBytes(src);
                }
                System.IO.File.WriteAllBytes(dst, result);
                if (ext == ".html")
                {
                    webViewObject.LoadURL("file://" + dst.Replace(" ", "%20"));
                    break;
                }
            }
        }
        // Set last, so the close bar and HideBanner see an ad only once it has been laid out.
        publiShowing = true;

        yield break;

    }



    //FUNCIONES BASICAS-----------------------------------------------------//
    void OnGUI()
    {
        // Web banners get no close bar; they end through HideBanner or HideBannerEscena.
        if (!isBanner)
        {
            GUI.skin = myGUI;
            if (publiShowing)
            {

                if (isLandscapeApp)
                {

                    // While a web interstitial is up in a landscape app, portrait is forced every
                    // GUI pass.
                    Screen.orientation = ScreenOrientation.Portrait;
                }
                GUI.Box(new Rect(0, 0, Screen.width, Screen.height / 16), string.Empty);
                // A square close button as tall as the bar sits at the bar's right end. Pressing
                // it restores landscape for landscape apps, removes the web view and clears both
                // flags.
                if (GUI.Button(new Rect(Screen.width - Screen.height / 16, 0, Screen.height / 16, Screen.height / 16), XButtonTexture))
                {
                    if (isLandscapeApp)
                    {

                        Screen.orientation = ScreenOrientation.Landscape;
                    }
                    if (webViewObject != null)
                    {
                        showingNuestroInter = false;
                        Destroy(webViewObject.gameObject);
                    }
                    publiShowing = false;
                }

            }
        }
    }


}
