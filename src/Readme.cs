/*
 * Asset holding an icon, a title, a layout flag, and sections of heading, text, link text and url.
 */
#pragma warning disable 414

using UnityEngine;

public class Readme : ScriptableObject
{
    public Texture2D icon;
    public string title;
    public Section[] sections;
    public bool loadedLayout;

    [System.Serializable]
    public class Section
    {
        public string heading, text, linkText, url;
    }
}
