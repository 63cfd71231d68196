/*
 * Shows a digit string as UI images: each call removes the current child images, then adds one
 * 100x100 Image child per character, with its sprite chosen from images by that digit. The
 * two-argument overload then appends one more image showing pic.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArtWordManager : MonoBehaviour
{
    public string text;
    public Sprite[] images;
    public Sprite pic;
    public void SetZi(string numText)
    {
        text = numText;

        //Destroy child
        DestroyChildren();

        // int.Parse throws FormatException on a non-digit character, and images needs an entry for
        // every digit used. Example: "42" gives children named "0" and "1" showing images[4] and
        // images[2].
        for (int i = 0, length = numText.Length; i < length; i++)
        {
            GameObject obj = new GameObject();
            obj.name = i.ToString();
            obj.transform.SetParent(transform);
            Image image = obj.AddComponent<Image>();
            string str = numText.Substring(i, 1);
            int num = int.Parse(str);
            image.sprite = images[num];
            image.rectTransform.sizeDelta = new Vector2(100, 100);
        }
    }

    public void SetZi(string numText,string suffix)
    {
        text = numText;

        //Destroy child
        DestroyChildren();

        for (int i = 0, length = numText.Length; i < length; i++)
        {
            GameObject obj = new GameObject();
            obj.name = i.ToString();
            obj.transform.SetParent(transform);
            Image image = obj.AddComponent<Image>();
            string str = numText.Substring(i, 1);
            int num = int.Parse(str);
            image.sprite = images[num];
            image.rectTransform.sizeDelta = new Vector2(100, 100);
        }
        GameObject obj1 = new GameObject();
        obj1.name = "baifenbi";
        obj1.transform.SetParent(transform);
        Image image1 = obj1.AddComponent<Image>();
        image1.sprite = pic;
        image1.rectTransform.sizeDelta = new Vector2(100, 100);
    }

    void DestroyChildren()
    {
        // Destroy is deferred to the end of the frame, so the old children remain alongside the
        // new ones until then.
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }
}
