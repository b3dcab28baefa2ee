/*
 * Plain serializable classes that mirror a page's JSON, so JsonUtility can fill id, title and
 * content.
 */
using UnityEngine;

[System.Serializable]
public class WpJson
{
    public int id;
    public Content content;
    public Title title;
}

[System.Serializable]
public class Content
{
    public string rendered;
    public bool @protected;
}

[System.Serializable]
public class Title
{
    public string rendered;
}
