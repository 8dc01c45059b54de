/*
 * Once a LevelGalleryModel is found, clicking POEHALI hides Parent and calls ForNemezis on it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FORNEMEZIS : MonoBehaviour
{
    public LevelGalleryModel LGM;
    public Button POEHALI;
    public GameObject Parent;

    private void OnEnable()
    {
        StartCoroutine(Whait());
    }

    IEnumerator Whait ( ) 
    {
        // Checks once per frame, and the listener is added only after LGM is found.
        while (LGM == null)
        {
            yield return 0;
            LGM = FindObjectOfType<LevelGalleryModel> ( );
        }

        POEHALI.onClick.AddListener (Clic);
    }

    void Clic ()
    {
        Parent.SetActive (false);
        LGM.ForNemezis ();
    }

    void OnDisable ()
    {
        // Removes every listener on the button, not only Clic.
        POEHALI.onClick.RemoveAllListeners ();
    }
}
