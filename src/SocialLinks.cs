using UnityEngine;

/// <summary>
/// SocialLinks: Manage clicking various social icons
/// </summary>
public class SocialLinks : MonoBehaviour
{
    /// <summary>
    /// OpenDiscord: Open the community link in a browser
    /// </summary>
    public void OpenDiscord()
    {
        Application.OpenURL("http://google.com/");
    }
}
