/*
 * Drives a 2D platformer character. Update reads the arrow keys, or the on-screen button flags,
 * into a move vector and also handles wire catching, the slow wall-slide descent and the check for
 * being buried in ground; FixedUpdate turns that vector into translation or, in water, into
 * rotation and thrust. The collision callbacks use contact geometry to decide landing, wall
 * clinging and bouncing, and parent the player to the surface it touches so it rides moving
 * platforms. Trigger callbacks handle water, fly fields, checkpoints and the level finish. All of
 * these share playerState, and its wait value makes Update, FixedUpdate, collision enter/stay and
 * trigger enter do nothing.
 */
using UnityEngine;
using System.Collections;

public class PlayerControl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the instance that woke last, so other scripts can reach the player without
    /// holding a reference.
    /// </summary>
    public static PlayerControl Instance;
    private Animator animator;
    private Rigidbody2D rb2d;
    private SpriteRenderer _render;
    private BoxCollider2D box;
    /// <summary>
    /// StayClampObj is the wall currently clung to. Jumps and releases copy it into
    /// OldStayClampObj, so OnCollisionStay2D does not cling to that wall again while the player
    /// still touches it. Landing, or leaving the surface the player is parented to, clears both.
    /// </summary>
    private GameObject StayClampObj,OldStayClampObj;
    /// <summary>
    /// Only run lets MoveMent translate horizontally. Clamp makes Update force a slow descent,
    /// slide keeps the wire velocity, incannon makes Jump launch the player, swim switches to the
    /// steering controls, and wait disables input and movement.
    /// </summary>
    public enum PlayerState
    {
        wait =0, idle = 1, run = 2, clamp = 3,slide=4,gli=5,swim=6,incannon=7
    }
    /// <summary>
    /// isMove is the swim thrust flag, and isMoveLeft and isMoveRight come from the on-screen
    /// buttons. isFly is true inside a fly trigger. isJumping is set by OnJump and cleared on
    /// landing or clinging, and while it is set a sideways press can release a wall cling.
    /// </summary>
    private bool isMove,isMoveLeft,isMoveRight,isFly,isJumping;

    public bool isGrounded;
    /// <summary>
    /// move holds the horizontal input (-1, 0 or 1 in x). moveWire is the wire's travel direction
    /// while sliding, CheckPoint is the respawn point, and vectorFly is the push applied inside a
    /// fly trigger.
    /// </summary>
    private Vector2 move,moveWire,CheckPoint,vectorFly;
    /// <summary>
    /// Where CheckSlide was on the previous Update; this is the start of the sweep ray that catches
    /// wires.
    /// </summary>
    private Vector3 LastPos;
    public int _hp;
    public hpControl hpcon;
    public float hightJump, speed;
    /// <summary>
    /// The gravity scale the body returns to after jumps and wire releases: 1 normally, 0.5 or 1.5
    /// while a gravity power-up lasts.
    /// </summary>
    private float valueGravity;
    /// <summary>
    /// CheckSlide is the point that catches wires; CheckGround is the origin of the short downward
    /// rays in OnSitBt.
    /// </summary>
    public Transform CheckSlide,CheckGround;
    /// <summary>
    /// mu is an extra sprite object shown only when a nonzero slnv preference is stored; its sprite
    /// is taken from ImgMu.
    /// </summary>
    public GameObject EffDie,mu;
    public Sprite[] ImgMu;

    public PlayerState playerState;
    /// <summary>
    /// Caches the components here so that Start, and any script calling in through Instance, find
    /// them ready.
    /// </summary>
    void Awake(){
        Instance = this;
        animator = GetComponent<Animator>();
        rb2d = GetComponent<Rigidbody2D>();
        _render = GetComponent<SpriteRenderer>();
        box = GetComponent<BoxCollider2D>();
        
    }
	void Start ()
    {

        // The spawn position serves as the first checkpoint until a checkpoint trigger replaces
        // it.
        CheckPoint =transform.position;
        _hp = 3;

        // Seeding LastPos keeps the first wire sweep from starting at the world origin.
        LastPos = CheckSlide.position;

        valueGravity = 1;

        // slnv picks the sprite by a one-based index, so a stored 2 selects ImgMu[1]. A stored 0
        // hides mu; a value past ImgMu.Length shows mu but leaves its current sprite.
        if(PlayerPrefs.GetInt("slnv") !=0){
            mu.SetActive(true);
            for(int i=0; i<ImgMu.Length;i++){
                if(i == PlayerPrefs.GetInt("slnv")-1){
                    mu.GetComponent<SpriteRenderer>().sprite = ImgMu[i];
                }
            }
        }else{
            mu.SetActive(false);
        }
    }
    /// <summary>
    /// Reapplies the stored slnv choice with the same rule as Start, so a selection made during the
    /// level shows at once.
    /// </summary>
    public void ChangeNv(){
        if(PlayerPrefs.GetInt("slnv") !=0){
            mu.SetActive(true);
            for(int i=0; i<ImgMu.Length;i++){
                if(i == PlayerPrefs.GetInt("slnv")-1){
                    mu.GetComponent<SpriteRenderer>().sprite = ImgMu[i];
                }
            }
        }else{
            mu.SetActive(false);
        }
    }
    /// <summary>
    /// These small handlers only set playerState and/or play a sound; Update and FixedUpdate act on
    /// the new state the next time they run.
    /// </summary>
    void OnIdle()
    {
        playerState = PlayerState.idle;
    }
    /// <summary>
    /// Plays the slide sound without changing the state.
    /// </summary>
    void OnGli()
    {
        OpenSound("slide");
    }
     void OnRun()
    {

        playerState = PlayerState.run;
    }
   
     /// <summary>
     /// Besides entering run, marks the player as jumping so a later sideways press can release a
     /// wall cling.
     /// </summary>
     void OnJump()
     {
         
        playerState = PlayerState.run;
        isJumping = true;
     }
     /// <summary>
     /// In clamp, Update holds the velocity at (0, -0.5) every frame, a slow slide down the wall
     /// that overrides gravity.
     /// </summary>
     void OnClamp()
    {
        playerState = PlayerState.clamp;
        OpenSound("wall-slide");

    }
     /// <summary>
     /// In slide, Update keeps resetting the velocity to moveWire * 2 instead of sweeping for new
     /// wires.
     /// </summary>
     void OnSlide()
    {
        playerState =PlayerState.slide;
         OpenSound("slide");
    }
    /// <summary>
    /// Setting wait stops input, movement, collision-enter and trigger-enter reactions. The sprite
    /// and mu are hidden, the body is frozen as kinematic with zero velocity, and the death effect
    /// spawns at the current spot.
    /// </summary>
    public void Die()
    {
        playerState = PlayerState.wait;
        animator.Play("die",0,0);
        _render.enabled = false;

        mu.SetActive(false);
    
        rb2d.isKinematic = true;
      
        Instantiate(EffDie, transform.position,Quaternion.identity);
        rb2d.velocity = Vector2.zero;
    }
    /// <summary>
    /// Respawns at CheckPoint. It clears the animator flags, moves the player there and the camera
    /// too (at z -10), shows the sprite again, restores dynamic physics at normal gravity, and
    /// clears input and the wire sweep origin.
    /// </summary>
    public void Hs()
    {

    
            animator.Play("idle",0,0);
            GameManagerDemo.Instance._render.gameObject.SetActive(false);
			animator.SetBool("isClamp",false);
            // Recording the wall here keeps the collision handlers from clinging to it straight
            // after the respawn.
            if(StayClampObj != null ){
                OldStayClampObj = StayClampObj;
            }
            animator.SetBool("isSlide",false);
            animator.SetBool("isGli",false);
            animator.SetBool("isSwim",false);
            transform.position = CheckPoint;
            Camera.main.transform.position = new Vector3(CheckPoint.x,CheckPoint.y,-10);
        
        _render.enabled = true;
        // mu returns only when a sprite choice is stored, since Die hid it unconditionally.
        if(PlayerPrefs.GetInt("slnv") !=0){
            mu.SetActive(true);
        }

        rb2d.isKinematic = false;
        // Gravity goes back to normal on respawn, so a running gravity power-up effect is dropped.
        valueGravity = 1;
        rb2d.gravityScale = 1;
        rb2d.velocity = Vector2.zero;
        isMoveLeft = false;
        isMoveRight = false;
        move = Vector2.zero;
        // Restarting the sweep origin at the respawn spot stops the first wire ray from spanning
        // the whole distance from the death point.
        LastPos = CheckSlide.position;
    }



    void Update()
    {

        if (playerState != PlayerState.wait)
        {
            // A tiny box at the collider's centre: if that point lies inside any ground-type
            // collider, the player has been pushed into solid ground, so hp drops straight to 0.
            Collider2D[] colList = Physics2D.OverlapBoxAll(new Vector2(transform.position.x, transform.position.y) + box.offset, new Vector2(0.01f, 0.01f), 0);
            if (colList.Length > 0)
            {
                for (int i = 0; i < colList.Length; i++)
                {
                    if (colList[i].gameObject.tag == "ground" ||
                    colList[i].gameObject.tag == "iceGround" ||
                    colList[i].gameObject.tag == "bounceGround")
                    {
                        _hp = 0;
                        hpcon.change(_hp);
                        OpenSound("death2");
                    }
                }
            }
            // Out of water the keys drive walking, jumping, sitting and wire catching; the else
            // branch further down handles swimming.
            if(playerState != PlayerState.swim){
                // Falling faster than 0.1 downward clears the grounded flag; the collision
                // handlers set it again on landing.
                if (rb2d.velocity.y <= -0.1f) isGrounded = false;
            
                if(playerState == PlayerState.clamp){
                    rb2d.velocity = new Vector2(0, -0.5f);
                }else if(playerState != PlayerState.slide){
                    // The ray sweeps from CheckSlide's previous position to its current one, so a
                    // thin wire crossed between two frames is still hit. The ray is limited to the
                    // layer mask given as the last argument.
                    RaycastHit2D check =   Physics2D.Raycast(CheckSlide.position, LastPos - CheckSlide.position,Vector3.Distance(LastPos,CheckSlide.position),1024);
                    if(check.collider != null){
                        // Only a falling, airborne player catches a wire; jumping up through one
                        // does nothing.
                        if(rb2d.velocity.y < 0 && !isGrounded && playerState != PlayerState.slide){
                        // Subtracting CheckSlide's local offset places the player so that
                        // CheckSlide sits exactly on the hit point.
                        transform.position = new Vector3(check.point.x,check.point.y,0) - CheckSlide.localPosition;
                      
                        rb2d.gravityScale = 0;
                        // The wire is ridden along its negative local right axis at speed 2, with
                        // gravity off. The sprite faces right (y rotation 0) when that direction
                        // heads right, and turns 180 degrees otherwise.
                        moveWire = -check.collider.transform.right;
                        rb2d.velocity =  moveWire * 2 ;
                        if(moveWire.x >0) transform.eulerAngles =Vector2.zero;
                        else transform.eulerAngles = new Vector2(0,180);
                        playerState = PlayerState.slide;
                         animator.SetBool("isSlide",true);
                     }
                }
                     
                        // Updated every frame outside slide, so each sweep covers only one frame
                        // of motion.
                        LastPos = CheckSlide.position;
                 }else{
                     // While sliding, the wire velocity is reapplied each frame so collisions
                     // cannot slow it. Leaving a ware trigger, pressing down, or jumping ends the
                     // slide.
                     rb2d.velocity =  moveWire * 2 ;
                 }
          

				// Which jump happens depends on state; Jump chooses the branch.
				if (Input.GetKeyDown (KeyCode.UpArrow))
				{

						Jump ();

				}
                


                // Arrow keys take priority over the on-screen button flags, and each direction
                // does the same three things. It releases a wall cling when this direction is
                // newly pressed during a jump, cancels opposing horizontal speed unless sliding,
                // and sets move.
                if (Input.GetKey(KeyCode.LeftArrow))
                {
					 // Comparing with last frame's move means only a change to this direction
					 // releases the cling, and only while isJumping is set.
					 if(animator.GetBool("isClamp") && move.x != -1 && isJumping){
						 animator.SetBool("isClamp", false);
                          if(StayClampObj != null ){
                OldStayClampObj = StayClampObj;
            }
					 }
                          // Zeroing the x velocity on a reversal makes the turn immediate; in
                          // slide the wire velocity is left alone.
                          if (rb2d.velocity.x > 0 && playerState != PlayerState.slide)
                               rb2d.velocity = new Vector2(0, rb2d.velocity.y);
                    move = new Vector2(-1, 0);
                    
                }
                else if (Input.GetKey(KeyCode.RightArrow))
                {
					if(animator.GetBool("isClamp") && move.x != 1 && isJumping){
						 animator.SetBool("isClamp", false);
                          if(StayClampObj != null ){
                OldStayClampObj = StayClampObj;
            }
					 }
                          if (rb2d.velocity.x < 0 && playerState != PlayerState.slide)
                        rb2d.velocity = new Vector2(0, rb2d.velocity.y);
                    move = new Vector2(1, 0);
                    
                }else if(isMoveLeft)
                {
					   if(animator.GetBool("isClamp") && move.x != -1 && isJumping){
						 animator.SetBool("isClamp", false);
                          if(StayClampObj != null ){
                OldStayClampObj = StayClampObj;
            }
					 }
                          if (rb2d.velocity.x > 0 && playerState != PlayerState.slide)
                        rb2d.velocity = new Vector2(0, rb2d.velocity.y);
                      move = new Vector2(-1, 0);
                    
                }else if(isMoveRight)
                {
					   if(animator.GetBool("isClamp") && move.x != 1 && isJumping){
						 animator.SetBool("isClamp", false);
                         	  if(StayClampObj != null ){
                OldStayClampObj = StayClampObj;
            }
					   }
                          if (rb2d.velocity.x <0 && playerState != PlayerState.slide)
                        rb2d.velocity = new Vector2(0, rb2d.velocity.y);
                      move = new Vector2(1, 0);
                    
                }
                else
                    move = Vector2.zero;

                // Down uses the same entry points as the on-screen sit button: OnSitBt on press
                // and OutSitBt on release.
                if (Input.GetKeyDown (KeyCode.DownArrow)) {
							
					OnSitBt ();

				}
                if (Input.GetKeyUp (KeyCode.DownArrow)) {
							
					OutSitBt ();

				}

            
            }else{
            
                // In water, Up starts thrust through Jump (which only sets isMove while swimming),
                // and releasing it stops the thrust.
                if (Input.GetKeyDown (KeyCode.UpArrow)) {
							
					Jump ();

				}
                if (Input.GetKeyUp (KeyCode.UpArrow)) {
							
					OutJumpBt ();

				}
                // Here left and right steer; MoveMentSwim turns move.x into rotation.
                if (Input.GetKey(KeyCode.LeftArrow))
                {
                    
                          if (rb2d.velocity.x > 0 && playerState != PlayerState.slide)
                               rb2d.velocity = new Vector2(0, rb2d.velocity.y);
                         move = new Vector2(-1, 0);
                }
                else if (Input.GetKey(KeyCode.RightArrow))
                {
                       if (rb2d.velocity.x < 0 && playerState != PlayerState.slide)
                        rb2d.velocity = new Vector2(0, rb2d.velocity.y);
                     move = new Vector2(1, 0);
                }else if(isMoveLeft)
                {
                    
                          if (rb2d.velocity.x > 0 && playerState != PlayerState.slide)
                        rb2d.velocity = new Vector2(0, rb2d.velocity.y);
                    move = new Vector2(-1, 0);
                }else if(isMoveRight)
                {
                   
                          if (rb2d.velocity.x <0 && playerState != PlayerState.slide)
                        rb2d.velocity = new Vector2(0, rb2d.velocity.y);
                    move = new Vector2(1, 0);
                }
                else
                    move = Vector2.zero;

            }

            // Inside a fly field, the field's up vector accelerates the body every frame. With
            // vectorFly (0, 1) at 60 fps, each frame adds about 0.017 to the y speed. The clamp
            // then caps x at ±5 and y at ±10.
            if (isFly)
            {
                rb2d.velocity += vectorFly * Time.smoothDeltaTime;
                rb2d.velocity = new Vector2(Mathf.Clamp(rb2d.velocity.x, -5, 5), Mathf.Clamp(rb2d.velocity.y, -10, 10));
            }
        }
     
    }
    /// <summary>
    /// On-screen button hooks. Each flag holds until the matching Out call, and Update reads it
    /// only when no arrow key is held.
    /// </summary>
    public void OnLeftBt()
    {
        isMoveLeft = true;
    }
    public void OutLeftBt()
    {
        isMoveLeft = false;
    }
    public void OnRightBt()
    {
        isMoveRight = true;
    }
    public void OutRightBt()
    {
        isMoveRight = false;
    }
    /// <summary>
    /// Ends a glide and resets the animator switch parameter that OnSitBt may have raised.
    /// </summary>
    public void OutSitBt()
    {

        animator.SetBool("isGli", false);

        animator.SetFloat("switch", 0);
    }
    /// <summary>
    /// On a wall, a down press lets go. Otherwise it starts a glide, probes below CheckGround with
    /// three short rays on separate layer masks, and drops off a wire if riding one.
    /// </summary>
    public void OnSitBt()
    {
        if (animator.GetBool("isClamp"))
        {

            animator.SetBool("isClamp", false);
              if(StayClampObj != null ){
             OldStayClampObj = StayClampObj;
            }
        }
        else {

            animator.SetBool("isGli", true);
            // A pad under the feet switches gravity: a down-tagged one gives low gravity, any
            // other gives high. The != checks skip the call when that gravity is already active,
            // so the ten-second timer is not restarted.
            RaycastHit2D hit = Physics2D.Raycast(CheckGround.position, Vector3.down, 0.1f, 16384);
            if (hit.collider != null)
            {
                animator.SetFloat("switch", 1);
                if (hit.collider.tag == "down")
                {

                    if (valueGravity != 0.5f) OnDownGravity();
                }
                else
                {
                    if (valueGravity != 1.5f) OnUpGravity();
                }
              
            }

            // Anything within 0.3 below on this mask is expected to carry a levelControl, whose
            // pick is called.
            RaycastHit2D hit2 = Physics2D.Raycast(CheckGround.position, Vector3.down, 0.3f, 32768);
            if (hit2.collider != null)
            {
                hit2.collider.GetComponent<levelControl>().pick();
            }
            // Only while standing: a body just below is pushed along the facing direction at speed
            // 5, since transform.right flips with the 180-degree turn.
            if (isGrounded)
            {
                RaycastHit2D fire = Physics2D.Raycast(CheckGround.position, Vector3.down, 0.1f, 2048);
                if (fire.collider != null)
                {

                    animator.SetFloat("switch", 1);
                    fire.collider.GetComponent<Rigidbody2D>().velocity =Vector3.Normalize(transform.right) * 5;
                }
               
            }
            // Dropping off a wire restores gravity and returns to run. The player moves 0.12 down
            // and the sweep origin is reset there, so the next wire ray starts below the wire
            // instead of crossing it.
            if (playerState == PlayerState.slide)
            {
                rb2d.gravityScale = valueGravity;
                isGrounded = false;
                animator.SetBool("isSlide", false);
                  playerState = PlayerState.run;
                animator.SetBool("isGround", isGrounded);
                 animator.SetBool("isClamp", false);
                transform.position-=new Vector3(0,0.12f,0);
                LastPos = CheckSlide.position;
                   if(StayClampObj != null ){
                    OldStayClampObj = StayClampObj;
                }
                
            }

        }
        
    }

    /// <summary>
    /// Movement is applied in the physics step, using the move vector Update wrote last; wait skips
    /// it entirely.
    /// </summary>
    void FixedUpdate()
    {
       
        if (playerState != PlayerState.wait)
        {
            if(playerState != PlayerState.swim){
                MoveMent(move);
                animator.SetFloat("velocity", rb2d.velocity.y);
                animator.SetBool("isGround", isGrounded);
            }else{
                MoveMentSwim(isMove,move);
            }
                
        }
       
       
    }
    /// <summary>
    /// Entering water first holds wait, so Update, FixedUpdate and collision handling ignore the
    /// player while the fall is braked with gravity off. The state then becomes swim.
    /// </summary>
    IEnumerator OnSwimTrigger()
    {
        playerState = PlayerState.wait;
        animator.SetBool("isSwim", true);
        transform.eulerAngles = Vector2.zero;
        rb2d.gravityScale = 0;
        // The entry speed is captured once, so the braking rate stays fixed for the whole descent.
        float _v = rb2d.velocity.y;
        
         animator.SetBool("isClamp",false);
                if(StayClampObj != null ){
                OldStayClampObj = StayClampObj;
            }
        // Each physics step adds 2 * |_v| per second to the y speed and drops x. Entering at -4
        // with a 0.02 step adds 0.16 per step and stops after 25 steps; entering while moving up
        // skips the loop.
        while (rb2d.velocity.y < 0)
        {
           
            yield return new WaitForFixedUpdate();
            rb2d.velocity = new Vector2(0, rb2d.velocity.y - Time.deltaTime*2*_v);
        }
        rb2d.velocity =Vector2.zero;
        playerState = PlayerState.swim;
    }
    /// <summary>
    /// Every sound goes through the shared AudioControl instance by clip name.
    /// </summary>
    void OpenSound(string name)
    {
        AudioControl.Instance.OpenSound(name);
    }
    /// <summary>
    /// Leaving water restores upright rotation and the current gravity. It then sets a grounded run
    /// state so that Jump's grounded branch gives an upward hop of hightJump.
    /// </summary>
    void OutSwimTrigger()
    {
        playerState = PlayerState.run;
        isMove = false;
        transform.eulerAngles = Vector2.zero;
        rb2d.gravityScale = valueGravity;
        animator.SetBool("isSwim", false);
        rb2d.velocity = Vector2.zero;
        isGrounded = true;
        isJumping = false;
        animator.SetBool("isGround", isGrounded);
        Jump();
    }
    /// <summary>
    /// Locks the player into the given cannon point: parented to it, snapped to its position, aimed
    /// with up along its right axis, and made kinematic. The guard prevents re-entry while already
    /// inside, and Jump fires the player out.
    /// </summary>
    void OnCannon(Transform trs)
    {
        if (playerState != PlayerState.incannon)
        {
            playerState = PlayerState.incannon;
            animator.SetBool("isincannon", true);
            animator.Play("incannon", 0,0);
            transform.parent = trs;
            transform.position = trs.position;
            transform.up = trs.right;
            rb2d.isKinematic = true;
            rb2d.velocity = new Vector2(0, 0);
        }

    }
    #region -Jump&Swim-
    /// <summary>
    /// One entry point for keyboard and button. By state it is a cannon launch, a ground jump from
    /// idle or run, a wall jump, a wire jump, or swim thrust; wait ignores it.
    /// </summary>
    public void Jump()
    {

        if (playerState != PlayerState.wait)
        {
            if (playerState != PlayerState.swim)
            {
                if(playerState == PlayerState.incannon){
                     animator.SetBool("isincannon", false);
                    rb2d.isKinematic = false;
                    transform.parent = null;

                    rb2d.gravityScale = valueGravity;
                    isGrounded = false;
                    playerState = PlayerState.run;
                    animator.SetBool("isGround", isGrounded);
                    animator.SetBool("isClamp", false);
                    // transform.up still points along the aim set in OnCannon, so the launch goes
                    // that way at speed 8. Only afterwards is the rotation reset upright.
                    rb2d.velocity = transform.up * 8;
                    transform.eulerAngles = Vector2.zero;
              if(StayClampObj != null ){
                OldStayClampObj = StayClampObj;
            }
                    OpenSound("connect");

                }else
                if (isGrounded)
                {
                    // A grounded jump needs idle or run; a grounded player in any other state does
                    // not jump.
                    if (playerState == PlayerState.idle || playerState == PlayerState.run)
                    {
                        rb2d.gravityScale = valueGravity;
                        isGrounded = false;
                        playerState = PlayerState.run;
                        animator.SetBool("isGround", isGrounded);
                        animator.SetBool("isClamp", false);
                        rb2d.velocity = new Vector2(0, hightJump);
              if(StayClampObj != null ){
                OldStayClampObj = StayClampObj;
            }
                        OpenSound("connect");
                    }
                }
                else
                {
                    // A wall jump leaves isGrounded unchanged and gives a straight upward
                    // velocity. Copying the wall into OldStayClampObj stops an instant re-cling.
                    if (animator.GetBool("isClamp"))
                    {
                        rb2d.gravityScale = valueGravity;
                       
                        playerState = PlayerState.run;
                        animator.SetBool("isGround", isGrounded);
                        animator.SetBool("isClamp", false);
                        rb2d.velocity = new Vector2(0, hightJump);
                        if (StayClampObj != null)
                        {
                            OldStayClampObj = StayClampObj;
                        }
                        OpenSound("connect");
                    }
                    else
                          if (playerState == PlayerState.slide)
                    {
                        rb2d.gravityScale = valueGravity;
                        isGrounded = false;
                        animator.SetBool("isSlide", false);
                        playerState = PlayerState.run;

                        animator.SetBool("isGround", isGrounded);
                        animator.SetBool("isClamp", false);
                        rb2d.velocity = new Vector2(0, hightJump);
              if(StayClampObj != null ){
                OldStayClampObj = StayClampObj;
            }
                    }
                }




            }
            else
            {
                // In water, Up means thrust, which OutJumpBt turns off.
                isMove = true;
            }

        }
    }
        public void  OutJumpBt()
    {
      
                isMove = false;
      


        }
 
    /// <summary>
    /// Each physics step turns the body 2 degrees per unit of input (right is clockwise) and, with
    /// thrust on, moves it along its own up axis at speed.
    /// </summary>
    void MoveMentSwim(bool move,Vector2 rotation)
    {

        transform.Rotate(new Vector3(0, 0, -rotation.x * 2));
        if (move)
        {

                    transform.Translate(Vector3.up * speed * Time.smoothDeltaTime);

        }
    }
    #endregion
    /// <summary>
    /// Only run translates. The x position is then kept within 4.45 either side of the camera: with
    /// the camera at x 10, the player stays between 5.55 and 14.45. The animator always receives
    /// move.x as -1, 0 or 1.
    /// </summary>
    void MoveMent(Vector2 move)
    {
        if (playerState == PlayerState.run)
        {
            // Facing is set by y rotation, 0 for right and 180 for left. Translating along local
            // right then moves the facing way, which is why Abs(move.x) is used.
            if (move.x > 0)
                transform.eulerAngles = Vector2.zero;
            else if (move.x < 0)
                transform.eulerAngles = new Vector2(0, 180);

            transform.Translate(Vector2.right * Mathf.Abs(move.x) * speed * Time.smoothDeltaTime);
            transform.position = new Vector2(Mathf.Clamp(transform.position.x, Camera.main.transform.position.x -4.45f, Camera.main.transform.position.x+4.45f), transform.position.y);

        }
        animator.SetInteger("move", (int)move.x);
    }



    /// <summary>
    /// Runs every physics step while touching and repeats the landing, clinging and bouncing rules
    /// of OnCollisionEnter2D. A contact that began while rising therefore still counts once the
    /// player falls onto it. Unlike Enter, it never breaks ice.
    /// </summary>
    void OnCollisionStay2D(Collision2D col)
    {
        if (playerState != PlayerState.wait)
        {

            if (playerState != PlayerState.swim)
            {

                #region --
                // Landing needs a downward or zero y speed and an enabled contact. One contact
                // point counts as standing. Two points at equal y count only if the player is
                // above them, and two points at equal x mean a vertical wall to cling to.
                if (col.gameObject.tag == "ground" && !isGrounded)
                {
                    if (rb2d.velocity.y <= 0 && col.enabled)
                    {
                        if (col.contacts.Length == 1)
                        {
                            isGrounded = true;
                            isJumping = false;
                           
                            animator.SetBool("isGround", isGrounded);
                            StayClampObj = null;

                            OldStayClampObj = null;
                            // Parenting to the surface makes the player move with a moving
                            // platform; OnCollisionExit2D undoes it.
                            transform.parent = col.transform;
                            OpenSound("land");
                        }
                        else
                        {
                            if (col.contacts[0].point.y == col.contacts[1].point.y)
                            {
                                if (transform.position.y > col.contacts[0].point.y)
                                {
                                    isJumping = false;
                                    isGrounded = true;
                                  
                                    animator.SetBool("isGround", isGrounded);
                                    StayClampObj = null;

                                    transform.parent = col.transform;
                                    OldStayClampObj = null;
                                    OpenSound("land");
                                }

                            }
                            else if (col.contacts[0].point.x == col.contacts[1].point.x)
                            {

                                // Clings when no wall is recorded, or when this wall differs from
                                // the one last let go. After a release, both fields hold the same
                                // wall, so continued contact with it is refused.
                                if (StayClampObj == null || (StayClampObj != null && col.gameObject != OldStayClampObj))
                                {
                                    StayClampObj = col.gameObject;
                                    animator.SetBool("isClamp", true);
                                    isJumping = false;
                                    transform.parent = col.transform;
                                    
                                }



                            }

                        }
                    }
                }
                #endregion

                #region --

                // Ice follows the same landing and clinging rules as ground.
                if (col.gameObject.tag == "iceGround" && !isGrounded)
                {
                    if (rb2d.velocity.y <= 0 && col.enabled)
                    {
                        if (col.contacts.Length == 1)
                        {
                            isJumping = false;
                            isGrounded = true;
                           
                            animator.SetBool("isGround", isGrounded);
                            StayClampObj = null;

                            OldStayClampObj = null;
                            transform.parent = col.transform;
                            OpenSound("land");
                        }
                        else
                        {
                            if (col.contacts[0].point.y == col.contacts[1].point.y)
                            {
                                if (transform.position.y > col.contacts[0].point.y)
                                {
                                    isGrounded = true;
                                  
                                    animator.SetBool("isGround", isGrounded);
                                    StayClampObj = null;

                                    transform.parent = col.transform;
                                    OldStayClampObj = null;
                                    OpenSound("land");
                                }

                            }
                            else if (col.contacts[0].point.x == col.contacts[1].point.x)
                            {

                                if (StayClampObj == null || (StayClampObj != null && col.gameObject != OldStayClampObj))
                                {
                                    StayClampObj = col.gameObject;
                                    animator.SetBool("isClamp", true);
                                    isJumping = false;
                                    transform.parent = col.transform;
                                }


                            }

                        }
                    }
                }

                #endregion
                #region --

                // A bounce pad never grounds the player: it runs the pad's own Run and launches
                // straight up at hightJump * 2 * valueGravity. For hightJump 6 that is 12 with
                // normal gravity and 18 under the 1.5 power-up.
                if (col.gameObject.tag == "bounceGround" && !isGrounded)
                {
                    if (rb2d.velocity.y <= 0 && col.enabled)
                    {
                        if (col.contacts.Length == 1)
                        {
                            StayClampObj = null;

                            OldStayClampObj = null;
                            transform.parent = col.transform;
                            rb2d.gravityScale = valueGravity;
                            isGrounded = false;
                            col.gameObject.GetComponent<bounceGroundControl>().Run();
                            playerState = PlayerState.run;
                            OpenSound("bounce1");
                            animator.SetBool("isGround", isGrounded);
                            animator.SetBool("isClamp", false);
                            rb2d.velocity = new Vector2(0, hightJump * 2 * valueGravity);
                            
                            if (StayClampObj != null)
                            {
                                OldStayClampObj = StayClampObj;
                            }
                        }
                        else
                        {
                            if (col.contacts[0].point.y == col.contacts[1].point.y)
                            {
                                if (transform.position.y > col.contacts[0].point.y)
                                {
                                    StayClampObj = null;
                                    transform.parent = col.transform;
                                    OldStayClampObj = null;
                                    rb2d.gravityScale = valueGravity;
                                    isGrounded = false;
                                    col.gameObject.GetComponent<bounceGroundControl>().Run();
                                    playerState = PlayerState.run;
                                    OpenSound("bounce1");
                                    animator.SetBool("isGround", isGrounded);
                                    animator.SetBool("isClamp", false);
                                    rb2d.velocity = new Vector2(0, hightJump * 2 * valueGravity);
                                  
                                    if (StayClampObj != null)
                                    {
                                        OldStayClampObj = StayClampObj;
                                    }
                                }

                            }
                            else if (col.contacts[0].point.x == col.contacts[1].point.x)
                            {

                                if (StayClampObj == null || (StayClampObj != null && col.gameObject != OldStayClampObj))
                                {
                                    StayClampObj = col.gameObject;
                                    animator.SetBool("isClamp", true);
                                    isJumping = false;
                                    transform.parent = col.transform;
                                    
                                }


                            }

                        }
                    }
                }

                #endregion
            }

        }
    }
    /// <summary>
    /// Leaving the surface the player is parented to detaches it and forgets any wall, so a new
    /// cling is allowed anywhere. This is skipped inside a cannon, where the parent is the cannon
    /// point.
    /// </summary>
    void OnCollisionExit2D(Collision2D col)
    {
        if (col.gameObject.tag == "ground" || col.gameObject.tag == "iceGround"
            || col.gameObject.tag == "bounceGround")
        {
            if (transform.parent != null &&
                col.gameObject == transform.parent.gameObject && playerState != PlayerState.incannon)
            {
                transform.parent = null;
                // Local scale is set back to one after detaching.
                transform.localScale = Vector2.one;
                animator.SetBool("isClamp", false);
                StayClampObj = null;
                OldStayClampObj = null;
            }
        }

        // Each contact exit flips the object's tag between cannon and uncannon. Since only cannon
        // calls OnCannon, the cannon just left cannot recapture the player until contact ends
        // again.
        if (col.gameObject.tag == "uncannon")
        {
            col.gameObject.tag = "cannon";
        }else
        {
            if (col.gameObject.tag == "cannon")
            {
                col.gameObject.tag = "uncannon";
            }
        }

    }
    //va chạm
    void OnCollisionEnter2D(Collision2D col)
    {
        if (playerState != PlayerState.wait)
        {
            // A die-tagged collider costs one hp per contact, and hpcon receives the new value.
            if (col.gameObject.tag == "die")
            {
                _hp--;
                hpcon.change(_hp);
                OpenSound("death2");
            }
            if (col.gameObject.tag == "cannon")
            {

                // The capture point is the first child of the cannon's first child.
                OnCannon(col.transform.GetChild(0).GetChild(0));

            }
            if (playerState != PlayerState.swim)
            {

                #region
                if (col.gameObject.tag == "ground" && !isGrounded)
                {
                    if (rb2d.velocity.y <= 0 && col.enabled)
                    {
                        if (col.contacts.Length == 1)
                        {
                            isGrounded = true;
                            isJumping = false;
                           
                            animator.SetBool("isGround", isGrounded);
                            StayClampObj = null;
                            OldStayClampObj = null;
                            OpenSound("land");
                            transform.parent = col.transform;
                        }
                        else
                        {
                            if (col.contacts[0].point.y == col.contacts[1].point.y)
                            {


                                if (transform.position.y > col.contacts[0].point.y)
                                {
                                    isGrounded = true;
                                   
                                    animator.SetBool("isGround", isGrounded);
                                    StayClampObj = null;


                                    transform.parent = col.transform;
                                    OpenSound("land");
                                    isJumping = false;
                                    OldStayClampObj = null;
                                }

                            }
                            else if (col.contacts[0].point.x == col.contacts[1].point.x)
                            {

                                if (StayClampObj == null || (StayClampObj != null && col.gameObject != OldStayClampObj))
                                {
                                    StayClampObj = col.gameObject;
                                    animator.SetBool("isClamp", true);
                                    isJumping = false;
                                    transform.parent = col.transform;
                                   
                                }


                            }

                        }
                    }

                }
                #endregion

                #region

                if (col.gameObject.tag == "iceGround" && !isGrounded)
                {
                    if (rb2d.velocity.y <= 0 && col.enabled)
                    {
                        if (col.contacts.Length == 1)
                        {
                            isGrounded = true;
                            isJumping = false;
                           
                            animator.SetBool("isGround", isGrounded);
                            StayClampObj = null;
                            OldStayClampObj = null;
                            OpenSound("land");
                            transform.parent = col.transform;
                        }
                        else
                        {
                            if (col.contacts[0].point.y == col.contacts[1].point.y)
                            {
                                if (transform.position.y > col.contacts[0].point.y)
                                {
                                    isGrounded = true;
                                    isJumping = false;
                                  
                                    animator.SetBool("isGround", isGrounded);
                                    StayClampObj = null;
                                    transform.parent = col.transform;
                                    OldStayClampObj = null;
                                    OpenSound("land");
                                }

                            }
                            else if (col.contacts[0].point.x == col.contacts[1].point.x)
                            {

                                if (StayClampObj == null || (StayClampObj != null && col.gameObject != OldStayClampObj))
                                {
                                    StayClampObj = col.gameObject;
                                    animator.SetBool("isClamp", true);
                                    isJumping = false;
                                    transform.parent = col.transform;
                                }


                            }

                        }
                    }
                }

                #endregion

                #region
                // Landing on top of ice, with one contact or two level contacts below the player,
                // calls the ice's des. There is no !isGrounded check here, so it also fires when
                // already standing.
                if (col.gameObject.tag == "iceGround")
                {
                    if (rb2d.velocity.y <= 0)
                    {
                        if (col.contacts.Length == 1)
                        {
                            col.gameObject.GetComponent<iceGroundControl>().des();
                        }
                        else
                        {
                            if (col.contacts[0].point.y == col.contacts[1].point.y)
                            {

                                if (transform.position.y > col.contacts[0].point.y)
                                {
                                    col.gameObject.GetComponent<iceGroundControl>().des();
                                }
                            }
                        }
                    }

                }
                #endregion
                #region

                if (col.gameObject.tag == "bounceGround" && !isGrounded)
                {
                    if (rb2d.velocity.y <= 0 && col.enabled)
                    {
                        if (col.contacts.Length == 1)
                        {

                            StayClampObj = null;

                            OldStayClampObj = null;
                            transform.parent = col.transform;
                            rb2d.gravityScale = valueGravity;
                            isGrounded = false;
                            col.gameObject.GetComponent<bounceGroundControl>().Run();
                            playerState = PlayerState.run;
                            OpenSound("bounce1");
                            animator.SetBool("isGround", isGrounded);
                            animator.SetBool("isClamp", false);
                            rb2d.velocity = new Vector2(0, hightJump * 2 * valueGravity);
                           
                            if (StayClampObj != null)
                            {
                                OldStayClampObj = StayClampObj;
                            }
                        }
                        else
                        {
                            if (col.contacts[0].point.y == col.contacts[1].point.y)
                            {
                                if (transform.position.y > col.contacts[0].point.y)
                                {
                                    StayClampObj = null;
                                    transform.parent = col.transform;
                                    OldStayClampObj = null;
                                    rb2d.gravityScale = valueGravity;
                                    isGrounded = false;
                                    col.gameObject.GetComponent<bounceGroundControl>().Run();
                                    playerState = PlayerState.run;
                                    OpenSound("bounce1");
                                    animator.SetBool("isGround", isGrounded);
                                    animator.SetBool("isClamp", false);
                                    rb2d.velocity = new Vector2(0, hightJump * 2 * valueGravity);
                                    
                                    if (StayClampObj != null)
                                    {
                                        OldStayClampObj = StayClampObj;
                                    }
                                }

                            }
                            else if (col.contacts[0].point.x == col.contacts[1].point.x)
                            {

                                if (StayClampObj == null || (StayClampObj != null && col.gameObject != OldStayClampObj))
                                {
                                    StayClampObj = col.gameObject;
                                    isJumping = false;
                                    animator.SetBool("isClamp", true);
                                    transform.parent = col.transform;
                                    
                                }


                            }

                        }
                    }
                }

                #endregion
            }

        }

    }
  
    /// <summary>
    /// Reacts to area tags; wait ignores them all.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        if (playerState != PlayerState.wait)
        {
            // Entering water starts the braking coroutine, which holds wait and then switches to
            // swim.
            if (col.gameObject.tag == "water"&& playerState != PlayerState.swim)
            {

                StartCoroutine(OnSwimTrigger());
              
            }
            if (col.gameObject.tag == "die")
            {
                _hp--;
                hpcon.change(_hp);
                OpenSound("death2");
            }
          
            if(col.gameObject.tag == "checkpoint"){
                // The checkpoint's position becomes the respawn point that Hs uses, and its
                // animator plays CPRun.
                CheckPoint = col.transform.position;
                col.gameObject.GetComponent<Animator>().Play("CPRun",0,0);
            }
            if(col.gameObject.tag == "Finish"){
                GameManagerDemo.Instance.WinCall();
                // Marks a level unlocked by scene build index minus 2; finishing scene 5 writes
                // unlock3 = 1.
                PlayerPrefs.SetInt("unlock"+(Application.loadedLevel-2),1);
            }
            if (col.gameObject.tag == "fly")
            {

                isFly = true;
                // The fly field's up axis at entry is the push Update adds every frame until the
                // trigger is left.
                vectorFly =col.transform.up;
            }
        }
       
    }
    /// <summary>
    /// Unlike the enter handler, these exits run even in wait.
    /// </summary>
    void OnTriggerExit2D(Collider2D col)
    {
        // Leaving a ware trigger while sliding ends the wire ride: gravity comes back, the state
        // returns to run, the sweep origin resets, and horizontal speed is dropped.
        if (col.gameObject.tag == "ware" && playerState == PlayerState.slide)
        {

            rb2d.gravityScale = valueGravity;
            playerState = PlayerState.run;
            LastPos = CheckSlide.position;
            animator.SetBool("isSlide", false);
              rb2d.velocity = new Vector2(0, rb2d.velocity.y);
        }
        if (col.gameObject.tag == "water")
        {
            // OutSwimTrigger ends with a hop out of the water.
            OutSwimTrigger();
        }
        if (col.gameObject.tag == "fly")
        {
           
            isFly = false;
        }
    }

    /// <summary>
    /// Low-gravity power-up: shows the tinted overlay and sets valueGravity to 0.5, applying it to
    /// the body only when not swimming, where the scale stays 0. Cancelling before re-invoking
    /// makes a second pickup restart the ten seconds instead of adding a second timer.
    /// </summary>
    void OnDownGravity()
    {
        GameManagerDemo.Instance._render.gameObject.SetActive(true);
        GameManagerDemo.Instance._render.color = new Color32(29,130,216,100);
        if (playerState != PlayerState.swim)
            rb2d.gravityScale = 0.5f;
        valueGravity = 0.5f;
        CancelInvoke("OutChangeGravity");
        Invoke("OutChangeGravity", 10);
        
    }
    /// <summary>
    /// Same as OnDownGravity, with scale 1.5 and its own overlay colour.
    /// </summary>
    void OnUpGravity()
    {
        GameManagerDemo.Instance._render.gameObject.SetActive(true);
        GameManagerDemo.Instance._render.color = new Color32(255,0,0,100);
        if (playerState != PlayerState.swim)
             rb2d.gravityScale = 1.5f;
        valueGravity = 1.5f;
        CancelInvoke("OutChangeGravity");
        Invoke("OutChangeGravity", 10);
    }
       /// <summary>
       /// When the timer ends, the overlay is hidden and gravity returns to 1. A swimming body
       /// keeps scale 0, and OutSwimTrigger applies valueGravity on leaving the water.
       /// </summary>
       void OutChangeGravity()
    {
         GameManagerDemo.Instance._render.gameObject.SetActive(false);
        valueGravity = 1;
         if (playerState != PlayerState.swim)
        rb2d.gravityScale = 1;
    }
}
