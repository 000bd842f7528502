/*
 * Shows one random sprite from img at start; the int Random.Range excludes its maximum, so the
 * index runs from 0 to Length - 1.
 */
using UnityEngine;

public class changbgControl : MonoBehaviour
{
    private SpriteRenderer _render;
    public Sprite[] img;
    void Awake()
    {
        _render = GetComponent<SpriteRenderer>();
    }
    // Use this for initialization
    void Start()
    {
        _render.sprite = img[Random.Range(0, img.Length)];
    }
}
