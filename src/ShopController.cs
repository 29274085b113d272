using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;


/// <summary>
/// Shop screen that previews, buys and equips hairstyles and shirts. Owned items, equipped indices
/// and the coin balance live in PlayerPrefs, so they survive restarts.
/// </summary>
public class ShopController : MonoBehaviour {

    public GameObject barraPelos;
    public GameObject barraCamisetas;
    public Scrollbar sb;

    public GameObject pelo1;
    public GameObject pelo2;
    public GameObject pelo3;
    public GameObject pelo4;
    public GameObject Camiseta;

    //CAMISETAS: 
    public Material[] ropaMaterials;

    //Guardar las imagenes de la camiseta/pelo como 1 ó 0 si lo tengo comprado o no:
    int[] arrayOfRopa;
    int[] arrayOfHair;

    //GUARDAR LOS PRECIOS DE CADA PRODUCTO PARA CAMBIARLOS DINAMICAMENTE
    int[] arrayPreciosRopa;
    int[] arrayPreciosHair;

    public Button[] buttonsRopa;
    public Button[] buttonsOfHair;

    public Button botRopa;
    public Button bothair;

    int hairActual;
    int ropaActual;

    /// <summary>
    /// Any value other than 1, including the initial 0, is handled as clothing by comprarPulsado
    /// and equiparPulsado.
    /// </summary>
    int modoTemporal; //1 es pelo y 2 es ropa
    /// <summary>
    /// Index from the last shirt or hair button pressed; both buying and equipping use it.
    /// </summary>
    int itemTemporal; //Perenda temporal involucrada

    int monedasTotales = 0;
    public Text monedasTotalesText;

    public GameObject comprar;

    //Textos de los precios:
    public Text[] preciosRopa;
    public Text[] preciosPelo;

    //Sprites de los botones:
    public Sprite peloOff;
    public Sprite peloOn;
    public Sprite camisetaOff;
    public Sprite camisetaOn;

    /// <summary>
    /// These counts size the price arrays and the seeded ownership arrays, so the button and price
    /// text arrays need at least this many entries.
    /// </summary>
    int numCamisetas = 6;
    int numPelos = 4;

  

    void Start() {
        AdsController.instance.ShowInterstitialAds();
         
        if(PlayerPrefs.GetInt("volume", 1) == 0){
            AudioListener.volume = 0; 
        }


        comprar.SetActive(false);

        monedasTotales = PlayerPrefs.GetInt("monedasTotales", 0);
        actualizaMonedas();
        hairActual = PlayerPrefs.GetInt("hairActual", 0);
        ropaActual = PlayerPrefs.GetInt("ropaActual", 0);

        setPrecios();

        // An empty result means nothing has been saved yet. From now on the stored length, not
        // numCamisetas, bounds the loops.
        arrayOfRopa = PlayerPrefsX.GetIntArray("RopaArray");
        arrayOfHair = PlayerPrefsX.GetIntArray("HairArray");

        if (arrayOfRopa.Length == 0)
        {
            int[] values = new int[numCamisetas];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = 0; //0 es no tenido, 1 es tenido
            }
            // Item 0 is owned from the start, so the default equipped index 0 always points at an
            // owned item.
            values[0] = 1; //Tengo una camiseta de inicio
            PlayerPrefsX.SetIntArray("RopaArray", values);
            arrayOfRopa = PlayerPrefsX.GetIntArray("RopaArray");
        }

        if (arrayOfHair.Length == 0)
        {
            int[] values = new int[numPelos];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = 0; //0 es no tenido, 1 es tenido
            }
            values[0] = 1; //Tengo un pelo de inicio
            PlayerPrefsX.SetIntArray("HairArray", values);
            arrayOfHair = PlayerPrefsX.GetIntArray("HairArray");
        }

        //Comprueba arrays pa ver los productos obtenidos y activa los buttons
        compruebaArrays();

        //Comprueba lo equipado para sacar equipados
        compruebaEquipado();
    }

    /// <summary>
    /// Saves on every change, so a spent amount is kept even if the scene is left straight after.
    /// </summary>
    private void actualizaMonedas()
    {
        PlayerPrefs.SetInt("monedasTotales", monedasTotales);
        monedasTotalesText.text = "" + monedasTotales;
    }

    private void setPrecios()
    {
        //Array de precios:
        arrayPreciosRopa = new int[numCamisetas];
        arrayPreciosHair = new int[numPelos];

        for (int i = 0; i < numCamisetas; i++)
        {
            arrayPreciosRopa[i] = 0; 
        }

        for (int i = 0; i < numPelos; i++)
        {
            arrayPreciosHair[i] = 0; 
        }

        //CAMISETAS
        //MODO NORMAL 800
        arrayPreciosRopa[0] = 800;
        arrayPreciosRopa[1] = 800;
        arrayPreciosRopa[2] = 800;
        arrayPreciosRopa[3] = 800;
        arrayPreciosRopa[4] = 800;

        //MODO DIFICIL 1600
        arrayPreciosRopa[5] = 1600;

        //PELOS
        arrayPreciosHair[0] = 2000;
        arrayPreciosHair[1] = 3000;
        arrayPreciosHair[2] = 1500;
        arrayPreciosHair[3] = 1500;

        for (int i = 0; i < numPelos; i++)
        {
            preciosPelo[i].text = "" + arrayPreciosHair[i];
        }

        for (int i = 0; i < numCamisetas; i++)
        {
            preciosRopa[i].text = "" + arrayPreciosRopa[i];
        }
    }

    /// <summary>
    /// Owned items lose their price label and get full alpha on their button. Unowned buttons keep
    /// the alpha they were given in the editor.
    /// </summary>
    private void compruebaArrays()
    {

        //Bucle DE CAMISETAS
        for (int i = 0; i < arrayOfRopa.Length; i++)
        {
            if (arrayOfRopa[i] != 0)
            {
                preciosRopa[i].gameObject.SetActive(false);
                Color c = buttonsRopa[i].image.color; //Alterar colores de las que tenemos
                buttonsRopa[i].image.color = new Color(c.r, c.g, c.b, 1);

            }
        }

        //Bucle de PELOS
        for (int i = 0; i < arrayOfHair.Length; i++)
        {

            Debug.Log("Pipuu: " + i);

            if (arrayOfHair[i] != 0)
            {
                preciosPelo[i].gameObject.SetActive(false);
                Color c = buttonsOfHair[i].image.color;
                buttonsOfHair[i].image.color = new Color(c.r, c.g, c.b, 1);
            }
        }



    }
    private void Update()
    {
        // GetKey is true on every frame while the key is held. On Android, Escape is the back
        // button.
        if (Input.GetKey(KeyCode.Escape))
        {
            SceneManager.LoadScene("MenuNiveles");
        }
    }

    /// <summary>
    /// Switching tab hides the buy button and ends in compruebaEquipado, which drops any unbought
    /// preview and shows the equipped items again.
    /// </summary>
    private void desactivaBarras()
    {
        comprar.SetActive(false);
        bothair.image.sprite = peloOff;
        botRopa.image.sprite = camisetaOff;

        barraPelos.SetActive(false);
        barraCamisetas.SetActive(false);

        //Después de desactivar todas, vemos si los pelos y la ropa están equipados
        compruebaEquipado();
    }


    private void desactivaPelos()
    {
        pelo1.SetActive(false);
        pelo2.SetActive(false);
        pelo3.SetActive(false);
        pelo4.SetActive(false);
    }

    public void botonPelosPulsado()
    {

        AudioManager.instance.menuClick_Play();

        desactivaBarras();
        barraPelos.SetActive(true);

        //Actualizamos el modo para que si pilla compra sea de pelo
        modoTemporal = 1;

        //sostenemos el sprite "Pulsado" sobre el button
        bothair.image.sprite = peloOn;
    }

    public void botonCamisteasPulsado()
    {
        AudioManager.instance.menuClick_Play();

        desactivaBarras();
        barraCamisetas.SetActive(true);
        // Scrolls the shirt list back to its start each time this tab opens.
        sb.value = 0; 

        //Actualizamos el modo para que si pilla compra sea de ropa
        modoTemporal = 2;

        //sostenemos el sprite "Pulsado" sobre el button
        botRopa.image.sprite = camisetaOn;
    }


    /// <summary>
    /// Example: with 2500 coins, hair 0 (2000) is bought and leaves 500, while hair 1 (3000) only
    /// plays the error sound. The reduced balance is saved before the item is marked owned.
    /// </summary>
    public void comprarPulsado()
    {
        if (modoTemporal == 1)
        {
            //Compro un pelo
            //Comprobamos los precios mediante un array:
            if (monedasTotales >= arrayPreciosHair[itemTemporal])
            {
                //Compra ha sido realizada
                AudioManager.instance.shopMonedas_Play();

                comprar.SetActive(false); //Desactivamos el botón de comprar
                monedasTotales -= arrayPreciosHair[itemTemporal];
                actualizaMonedas();

                desactivaPelos();

                switch (itemTemporal)
                {
                    case 0:
                        pelo1.SetActive(true);
                        break;
                    case 1:
                        pelo2.SetActive(true);
                        break;
                    case 2:
                        pelo3.SetActive(true);
                        break;
                    case 3:
                        pelo4.SetActive(true);
                        break;
                    default:
                        break;
                }

                // Ownership is saved before equiparPulsado stores the equipped index, so the saved
                // equipped item is always an owned one.
                arrayOfHair[itemTemporal] = 1;
                PlayerPrefsX.SetIntArray("HairArray", arrayOfHair);

                compruebaArrays();

                //Una que compras te la equipas:
                equiparPulsado();


            }
            else
            {
                //Error de compra
                AudioManager.instance.shopError_Play();
            }
        }
        else
        {
            //Caso de compra de camiseta, compro camiseta
            if (monedasTotales >= arrayPreciosRopa[itemTemporal])
            {
                //Compra ha sido realizada
                AudioManager.instance.shopMonedas_Play();

                comprar.SetActive(false); //Desactivamos el botón de comprar
                monedasTotales -= arrayPreciosRopa[itemTemporal];
                actualizaMonedas();

                Camiseta.GetComponent<Renderer>().material = ropaMaterials[itemTemporal];

                arrayOfRopa[itemTemporal] = 1;
                PlayerPrefsX.SetIntArray("RopaArray", arrayOfRopa);

                compruebaArrays();

                //Una que compras te la equipas:
                equiparPulsado();
            }
            else
            {
                //Error de compra
                AudioManager.instance.shopError_Play();
            }
        }
    }

    /// <summary>
    /// Reads the equipped indices back from PlayerPrefs, so it shows what equiparPulsado last
    /// saved, not the item being previewed.
    /// </summary>
    public void compruebaEquipado()
    {
        desactivaPelos();

        //apagamos todos los equipados
        for (int i = 0; i < arrayOfHair.Length; i++)
        {
            // Child 1 of each item button is its "equipped" marker.
            buttonsOfHair[i].transform.GetChild(1).gameObject.SetActive(false);
        }

        for (int i = 0; i < arrayOfRopa.Length; i++)
        {
            buttonsRopa[i].transform.GetChild(1).gameObject.SetActive(false);
        }

        //Conseguimos el que estamos equipando
        hairActual = PlayerPrefs.GetInt("hairActual", 0);
        ropaActual = PlayerPrefs.GetInt("ropaActual", 0);

        //Equipamos
        buttonsOfHair[hairActual].transform.GetChild(1).gameObject.SetActive(true);
        buttonsRopa[ropaActual].transform.GetChild(1).gameObject.SetActive(true);

        //Ponemos la camiseta
        //Set camiseta actual
        Camiseta.GetComponent<Renderer>().material = ropaMaterials[ropaActual];

        //Obtenemos el pelo más adecuado

        switch (hairActual)
        {
            case 0:
                pelo1.SetActive(true);
                break;
            case 1:
                pelo2.SetActive(true);
                break;
            case 2:
                pelo3.SetActive(true);
                break;
            case 3:
                pelo4.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Only moves the marker and saves the index. The caller has already set the preview on the
    /// character.
    /// </summary>
    public void equiparPulsado()
    {
        AudioManager.instance.menuClick_Play();

        if (modoTemporal == 1)
        {
            for (int i = 0; i < arrayOfHair.Length; i++) //Apagamos todos los equipados
            {
                buttonsOfHair[i].transform.GetChild(1).gameObject.SetActive(false);
            }
            buttonsOfHair[itemTemporal].transform.GetChild(1).gameObject.SetActive(true); //Encendemos el que lo está

            PlayerPrefs.SetInt("hairActual", itemTemporal);
        }
        else
        {
            for (int i = 0; i < arrayOfRopa.Length; i++) //Apagamos todos los equipados
            {
                buttonsRopa[i].transform.GetChild(1).gameObject.SetActive(false);
            }

            buttonsRopa[itemTemporal].transform.GetChild(1).gameObject.SetActive(true); //Encendemos el que lo está
            PlayerPrefs.SetInt("ropaActual", itemTemporal);
        }
    }


    public void camisetaPulsado(int numCamiseta)
    {
        AudioManager.instance.menuClick_Play();

        // The buy button is shown first and hidden again below when the shirt is already owned.
        comprar.SetActive(true);

        //Poner camiseta visible pa q economizar ram
        Camiseta.GetComponent<Renderer>().material = ropaMaterials[numCamiseta];
        itemTemporal = numCamiseta;



        //Si tengo la camiseta en cuestión, no puedo comprarla
        if (arrayOfRopa[numCamiseta] == 1)
        {
            comprar.SetActive(false);
            equiparPulsado();
        }


    }

    public void peloPulsado(int numPeinado)
    {
        AudioManager.instance.menuClick_Play();
        comprar.SetActive(true);

        desactivaPelos();
        switch (numPeinado)
        {
            case 0:
                pelo1.SetActive(true);
                break;
            case 1:
                pelo2.SetActive(true);
                break;
            case 2:
                pelo3.SetActive(true);
                break;
            case 3:
                pelo4.SetActive(true);
                break;
        }

        itemTemporal = numPeinado;

        //Si tengo el peinado en cuestión, no puedo comprarlo
        if (arrayOfHair[numPeinado] == 1)
        {
            comprar.SetActive(false);
            equiparPulsado();
        }

    }

    public void volver()
    {
        AudioManager.instance.menuClick_Play();
        SceneManager.LoadScene("MenuNiveles");
    }


}
