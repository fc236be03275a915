using UnityEngine;

public class ArtWork : MonoBehaviour
{

    public SpriteRenderer Art;

    void Awake()
    {
        if (!Art)
        {
            Art = GetComponent<SpriteRenderer>();
        }
    }

	// Use this for initialization
	void Start () 
    {
        // Every time a picture is instnatiated in the scene, add it to the managers overall list of art

        if (LevelManager.Instance)
        {
            // Registered in Start so LevelManager.Instance has been set in its Awake; removed on
            // destroy so the list keeps only live renderers.
            LevelManager.Instance.Art.Add(Art);
            Art.color = LevelManager.Instance.DefaultColorForPictures;
        }
	}

    void OnDestroy()
    {
        if (LevelManager.Instance)
        {
            LevelManager.Instance.Art.Remove(Art);
        }
    }

    
}
