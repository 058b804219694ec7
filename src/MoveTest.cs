/*
 * Drives an Animator through bool parameters for attack, idle, walk and death. Attack runs a timed
 * sequence that spawns a particle and then sets the flags back to idle.
 */
using UnityEngine;

public class MoveTest : MonoBehaviour
{
    public Animator animator;
    public ParticleSystem atkParti;
    public Transform partiPos;

    // Start is called before the first frame update
    void Start()
    {
        if (animator == null)
            animator = GetComponent<Animator>();
    }

    public void Attack()
    {
        animator.SetBool("Attack", true);
        animator.SetBool("isIdle", false);

        // Invoke calls these methods by name: the particle spawns at 0.8 s and the flags reset at
        // 1.5 s. Both calls stay pending even if another state is set in the meantime.
        Invoke("AttackParticle", 0.8f);
        Invoke("AttackFinished", 1.5f);
    }

    void AttackParticle()
    {
        Instantiate(atkParti, partiPos.position, Quaternion.identity);
    }

    void AttackFinished()
    {
        animator.SetBool("Attack", false);
        animator.SetBool("isIdle", true);
    }

    public void IdleMotion()
    {
        animator.SetBool("isIdle", true);
        animator.SetBool("isWalking", false);
        animator.SetBool("isDead", false);
    }

    public void Walking()
    {
        animator.SetBool("isWalking", true);
        AttackFinished();
        animator.SetBool("isIdle", false);
    }

    public void Dead()
    {
        animator.SetBool("isDead", true);
        animator.SetBool("isIdle", false);
    }
}
