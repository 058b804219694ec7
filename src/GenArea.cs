/*
 * Controls a spawn area shown as a sprite, whose height and box collider grow with its level.
 * OnArea and OffArea fade the sprite in and out. SetAreaByLevel tweens the sprite size to the new
 * level but resizes the collider at once. sizeUpStack counts running size tweens, so OffArea hides
 * the object only when no resize is running; when the last tween ends, it calls OffArea again if
 * the area is off.
 */
using DG.Tweening;
using UnityEngine;

public class GenArea : MonoBehaviour
{
    public BoxCollider myCollider;
    public SpriteRenderer myRen;
    public GameObject myObj;

    public int NowGenArea;
    public Vector2 Level0Scale = new Vector2(9 , 6);
    public Vector2 LevelPlusValue = new Vector2(0, 1);
    public float FadeTime = 0.5f;
    public bool isAreaOn;

    Tween SizeChangeTween;
    public int sizeUpStack;

    

    private void Awake()
    {
        myCollider = GetComponent<BoxCollider>();
        myRen = GetComponent<SpriteRenderer>();
    }

    //켜기
    public void OnArea()
    {
        isAreaOn = true;
        myObj.SetActive(true);
        myRen.DOFade(1, FadeTime);
    }

    public void OffArea()
    {
        isAreaOn = false;
        // While a resize is running the fade-out waits; the resize tween's completion calls
        // OffArea again.
        if (sizeUpStack == 0)
        {
            myRen.DOFade(0, FadeTime).OnComplete(() =>
            {
                // OnArea may be called during the fade, so the object is hidden only if the area
                // is still off.
                if (!isAreaOn)
                {
                    myObj.SetActive(false);    
                }
            });    
        }

    }

    public void PlusGenArea(int plusValue)
    {
        // Levels stop at 0: from level 1, plusValue -3 gives level 0.
        if (NowGenArea + plusValue  < 0)
        {
            SetAreaByLevel(0);
        }
        else
        {
            SetAreaByLevel(NowGenArea + plusValue);    
        }
    }

    public void Init()
    {
        sizeUpStack = 0;
        SetAreaByLevel(0);
    }

    public float GenAreaLastZposi()
    {
        // Example: level 2 gives -42 + 16 = -26.
        return (-42 + 8* NowGenArea);
    }

    
    
    public void SetAreaByLevel(int Level)
    {
        if (SizeChangeTween != null)
        {
            // Kill skips the tween's OnComplete, so its count is undone here and the sprite jumps
            // to the old level's size before the new tween starts.
            if (SizeChangeTween.IsPlaying())
            {
                sizeUpStack -= 1;
                SizeChangeTween.Kill();
                myRen.size = Level0Scale + LevelPlusValue * NowGenArea;
            }
        }

        NowGenArea = Level;
            
        sizeUpStack += 1;
            // With the defaults, level 3 gives (9, 6) + (0, 1) × 3 = (9, 9).
            var tmpVec = Level0Scale + LevelPlusValue * Level;
            
            float TweenDur;
            if (GameManager.GetInstance.isTutorialScene)
            {
                TweenDur = 2f;
            }
            else
            {
                TweenDur = 0.5f;
            }

            SizeChangeTween = DOTween.To(() => myRen.size, x => myRen.size = x, tmpVec, TweenDur).OnComplete(() =>
            {
                sizeUpStack -= 1;
                if (sizeUpStack == 0 && !isAreaOn)
                {
                    OffArea();
                }
            });


            var tmpsizevec = myCollider.size;
            tmpsizevec.y = tmpVec.y;
            myCollider.size = tmpsizevec;

            tmpsizevec = myCollider.center;
            // Putting the center at half the height keeps the collider's lower edge at local y = 0
            // as it grows.
            tmpsizevec.y = tmpVec.y / 2;
            myCollider.center = tmpsizevec;

        
    }    
}
