using UnityEngine;
using System.IO;

/// <summary>
/// A level tile on the level select: the level's picture dimmed, with the saved picture over it once
/// the level is cleared.
/// </summary>
public class LEVEL_BTN : MonoBehaviour
{
    public UITexture baseTexture;
    public UITexture clearTexture;

    public void setImg(int num, bool isNew)
    {
        baseTexture.mainTexture = Resources.Load<Texture2D>("LEVEL/" + num);
        baseTexture.color = new Color(0.3f, 0.3f, 0.3f, 0.3f);

        string path = Application.persistentDataPath + "/" + num + ".PNG";
        if (!isNew && File.Exists(path))
        {
            Texture2D texture = new Texture2D(1, 1);
            texture.LoadImage(File.ReadAllBytes(path));
            texture.filterMode = FilterMode.Point;
            clearTexture.mainTexture = texture;
        }
    }

    /// <summary>
    /// The tile's name is its level number.
    /// </summary>
    void OnClick()
    {
        GameObject.Find("StageManager").SendMessage("selectLevel", gameObject.name, SendMessageOptions.DontRequireReceiver);
    }
}
