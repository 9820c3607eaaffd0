/*
 * Has empty Start and Update, so it adds no behaviour to its GameObject.
 */
using UnityEngine;

public class Obstacle2 : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
