/*
 * Shows one Image child per sprite path under this object, loading the sprite from Resources. A
 * path already shown is ignored, and RemoveIcon destroys the icon and forgets it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EffectIconManager : MonoBehaviour
{
    private Dictionary<string, GameObject> iconDic;

    /// <summary>
    /// The dictionary is created on first access, so no setup call is needed.
    /// </summary>
    private Dictionary<string, GameObject> IconDic
    {
        get
        {
            if (iconDic == null)
            {
                iconDic = new Dictionary<string, GameObject>();
            }
            return iconDic;
        }
    }

    public void ShowIcon (string path)
    {
        if (!IconDic.ContainsKey(path))
        {
            GameObject iconObj = new GameObject("EffectIcon");
            Image img = iconObj.AddComponent<Image>();
            img.sprite = Resources.Load<Sprite>(path);
            iconObj.transform.SetParent(transform, false);
            IconDic.Add(path, iconObj);
        }
    }

    public void RemoveIcon(string path)
    {
        if (IconDic.ContainsKey(path))
        {
            // The IconDic access just above has already created iconDic, so the field is non-null
            // here.
            Destroy(iconDic[path]);
            IconDic.Remove(path);
        }
    }
}
