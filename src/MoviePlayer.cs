/*
 * MonoBehaviour that holds an Image and an AudioSource reference and has no methods.
 */
using UnityEngine;
using UnityEngine.UI;
using ZJson;

public class MoviePlayer : MonoBehaviour
{
    public Image image;
    public AudioSource audioPlayer;
}
