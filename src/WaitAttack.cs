/*
 * An animator state behaviour that adds no behaviour of its own.
 */
using UnityEngine;

public class WaitAttack : StateMachineBehaviour
{
}
