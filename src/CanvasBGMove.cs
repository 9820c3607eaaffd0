/*
 * Holds two background RectTransforms; its Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasBGMove : MonoBehaviour
{
    public RectTransform BackGround1;
    public RectTransform BackGround2;

    void Start()
    {

    }

    void Update()
    {

    }
}
