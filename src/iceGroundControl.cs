/*
 * Plays "iceRun" once per break: des starts it only while isDes is false, and Idle clears the flag
 * and restarts "iceIdle" from its first frame.
 */
using UnityEngine;

public class iceGroundControl : MonoBehaviour
{
    private Animator animator;
    bool isDes;
    void Awake()
    {
        animator = GetComponent<Animator>();

    }
    void Idle()
    {
        isDes = false;
        animator.Play("iceIdle", 0, 0);
    }
    public void des()
    {
        if (!isDes)
        {
            animator.Play("iceRun", 0, 0);
        }
        isDes = true;
    }
}
