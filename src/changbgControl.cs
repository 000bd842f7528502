using UnityEngine;

public class changbgControl : MonoBehaviour
{
    private SpriteRenderer _rener;
    public Sprite[] img;
    void Awake()
    {
        _rener = GetComponent<SpriteRenderer>();
    }
    // Use this for initialization
    void Start()
    {
        // The int overload of Random.Range excludes the maximum, so indexes 0 to Length-1 are
        // possible. An empty img array throws.
        _rener.sprite = img[Random.Range(0, img.Length)];
    }
}
