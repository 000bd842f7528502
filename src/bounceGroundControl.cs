/*
 * Switches this object's Animator between the "bounceIdle" and "bounceRun" states, with only Run
 * public.
 */
using UnityEngine;

public class bounceGroundControl : MonoBehaviour
{
    private Animator animator;
    
    void Awake()
    {
        animator = GetComponent<Animator>();
       
    }
    void Idle()
    {
        animator.Play("bounceIdle");
    } 
    public void Run()
    {
        animator.Play("bounceRun");
    }
}
