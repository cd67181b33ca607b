/*
 * Declares an empty MonoBehaviour with no fields or behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;


public class UiVideoTutorial : MonoBehaviour
{

}
