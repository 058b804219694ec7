/*
 * Replays a dice animation after a short random delay. DiceRot hides the object and stores the
 * index, and SetTriggers, invoked 0 to 0.2 s later, shows it, restarts Idle and fires the named
 * trigger.
 */
using UnityEngine;

public class DiceAnimation : MonoBehaviour
{
    public Animator myAnim;
    public string TargetAnimation = "Red";
    public string[] AnimationNames;
    
    private int tmpI;
    
    private void Awake()
    {
        myAnim = GetComponent<Animator>();
    }

    public void DiceRot(int index)
    {
        gameObject.SetActive(false);
        tmpI = index;
        Invoke("SetTriggers", Random.Range(0, 0.2f));

    }

    void SetTriggers()
    {
        gameObject.SetActive(true);
        myAnim.Play("Idle");
        myAnim.SetTrigger(AnimationNames[tmpI]);
    }
}
