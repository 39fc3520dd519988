/*
 * Fades its panel in at speed 2, about half a second, holds for one second, fades out, then hides
 * itself. LateInit restarts the fade from zero each time.
 */
using UnityEngine;
using System.Collections;

public class MiddleBossShowPanel : UIBasePanel
{
    public UIPanel panel;
    public UILabel label;
    private float alpha;

    public override void Init()
    {
        base.Init();
    }
    public override void LateInit()
    {
        base.LateInit();

        alpha = 0;
        panel.alpha = 0;

        StartCoroutine(EventUpdate());
    }

    IEnumerator EventUpdate()
    {
        float speed = 2;

        while(true)
        {
            alpha += speed * Time.deltaTime;
            // Clamping to exactly 1 here, and to 0 below, is what lets the equality tests end each
            // loop.
            if (alpha >= 1)
                alpha = 1;
            panel.alpha = alpha;
            if (alpha == 1)
                break;
            yield return null;
        }

        yield return new WaitForSeconds(1);

        while (true)
        {
            alpha -= speed * Time.deltaTime;
            if (alpha <= 0)
                alpha = 0;
            panel.alpha = alpha;

            if (alpha == 0)
                break;

            yield return null;
        }

        Hide();

        yield return null;
    }

}
