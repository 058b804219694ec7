/*
 * Scrolls the ScrollRect on this object back to its start each time the assigned cross promotion
 * reports the SHOW state.
 */
using UnityEngine;
using UnityEngine.UI;
 
namespace Percent.View
{
    public class SlideToFirst : MonoBehaviour
    {
        public CrossPromotion crossPromotion;
        ScrollRect scrollRect;
 
        void Awake()
        {
            crossPromotion.onStateChange += onCrossPromotionStateChange;
            scrollRect = GetComponent<ScrollRect>();
        }
        void onCrossPromotionStateChange(CrossPromotion.Status state)
        {
            if(state == CrossPromotion.Status.SHOW)
            {
                move();
            }
        }
       
        internal void move()
        {
            // (0,1) means the left edge horizontally and the top vertically, so a vertical list
            // returns to its first item.
            scrollRect.normalizedPosition = new Vector2(0,1);
        }
    }
}
