/*
 * Models one numbered cell of a picture that is coloured by matching a target colour. Each painted
 * colour is compared exactly against the target. A match locks the cell as correct, swaps in a
 * solid "rect" sprite and sends "correct" with the cell number to the LevelManager object. A
 * mismatch sends "wrong" with +1 when the cell first becomes wrong, and -1 is sent when it stops
 * being wrong.
 */
using UnityEngine;

public class PIXEL : MonoBehaviour
{
    public Color color = Color.white;
    private Color paintedColor = Color.white;

    public UISprite img;
    int num;

    public bool correct = false;
    public bool wrong = false;
    
    /// <summary>
    /// The number picks the sprite, e.g. 7 shows "img_7", and is the value later sent with
    /// "correct".
    /// </summary>
    public void setInit(int _num, Color _color, bool check)
    {
        img.spriteName = "img_" + _num;
        num = _num;
        color = _color;
    }

    /// <summary>
    /// Unlike setColor, a mismatch here only tints the cell: it sends no "wrong" message and leaves
    /// the wrong flag unset. Cells already correct or wrong are left as they are.
    /// </summary>
    public void setColorInit(Color _color)
    {
        if(!correct && !wrong)
        {
            paintedColor = _color;
            // Only the stored copy is forced opaque; the comparison below uses the raw _color,
            // alpha included.
            if (paintedColor.a < 1) paintedColor.a = 1;

            if (color == _color)
            {
                correct = true;
                wrong = false;
                img.spriteName = "rect";
                img.color = _color;
                img.depth = 1;

                GameObject.Find("LevelManager").SendMessage("correct", num, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                img.color = _color;
            }
        }
    }

    public void setColor(Color _color)
    {
        if (!correct)
        {
            paintedColor = _color;
            if (paintedColor.a < 1) paintedColor.a = 1;

            if (color == _color)
            {
                correct = true;
                img.spriteName = "rect";
                img.color = _color;
                img.depth = 1;

                // A cell that was wrong first sends -1 to take back its earlier +1.
                if(wrong)
                {
                    wrong = false;
                    GameObject.Find("LevelManager").SendMessage("wrong", -1, SendMessageOptions.DontRequireReceiver);
                }
                GameObject.Find("LevelManager").SendMessage("correct", num, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                // Only the first mismatch sends +1; repainting an already wrong cell with another
                // wrong colour does not count again.
                if (!wrong)
                {
                    GameObject.Find("LevelManager").SendMessage("wrong", 1, SendMessageOptions.DontRequireReceiver);
                }
                img.color = _color;
                img.alpha = 0.6f;
                wrong = true;
            }
        }
    }

    /// <summary>
    /// true tints any cell light grey, correct or not; false restores the last painted colour at
    /// 0.6 alpha, but only on cells that are not correct.
    /// </summary>
    public void setActive(bool yn)
    {
        if(yn)
        {
            img.color = new Color(0.7f, 0.7f, 0.7f, 1);
        }
        else
        {
            if(!correct)
            {
                img.color = paintedColor;
                img.alpha = 0.6f;
            }
        }
    }

    /// <summary>
    /// Correct cells are kept. Others withdraw their wrong count with -1 and return to the numbered
    /// sprite, white at 0.6 alpha.
    /// </summary>
    public void reset()
    {
        if (!correct)
        {
            if (wrong)
            {
                GameObject.Find("LevelManager").SendMessage("wrong", -1, SendMessageOptions.DontRequireReceiver);
            }
            wrong = false;
            img.spriteName = "img_" + num;
            paintedColor = Color.white;
            img.color = paintedColor;
            img.alpha = 0.6f;
        }
    }
}
