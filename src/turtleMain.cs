/*
 * Moves a touch-controlled sprite character along x at a speed of 0, 1 or 2, where 0 means hidden
 * in its shell. Update reads touches: releasing on the speed button swaps 1 and 2, and releasing
 * over any collider whose root is named "turtle" toggles between 0 and the last moving speed. Each
 * change records speedWas and sets nextFrame, and a later pass of Update starts the matching clip
 * on spriteAnimation. While a one-shot in/out or turn clip runs, CanAnimate blocks touch releases
 * until IsPaused reports it done. FixedUpdate drives the body only while a foot contact is seen
 * and no turn is running.
 */
using UnityEngine;

[System.Serializable]
public class turtleMain : MonoBehaviour {

  bool isGrounded;

  /// <summary>
  /// speedLast keeps the last nonzero speed so unhiding restores it; speedWas is the speed before
  /// the latest change, which Update compares against to pick a transition.
  /// </summary>
  int speedLast = 1;
  int speedWas = 2;
  int speed = 1;
  bool nextFrame;
  bool isAnimated = true;
  bool turtleIsGettingOut;
  bool turtleIsGettingIn;
  bool turtleIsTurning;
  bool turtleIsOut = true;

  public GUITexture speedToggle;
  public Texture2D speedToggle_1, speedToggle_2, speedToggle_active;
  public Texture2D turtle_right, turtle_left, turtle_in_out, turtle_turn;
  public Transform colliders;
  public Collider head;

  private int direction = 1;
  int fingerId;
  Vector3 rayPos;
  RaycastHit[] hits;
  spriteAnimation spriteAnimation;
  string buttonId = "";
  sound_and_backgr sound_and_backgr;

  public virtual void Start() {
    sound_and_backgr = ((sound_and_backgr)(GameObject.Find("sound_and_backgr").GetComponent("sound_and_backgr")));
    spriteAnimation = ((spriteAnimation)(gameObject.GetComponent("spriteAnimation")));
  }

  public virtual void FixedUpdate() {
    if (isGrounded && speed != 0 && !turtleIsTurning) {
        // Adds the gap between target and current x velocity, so the body reaches
        // speed*0.8*direction in one step; e.g. speed 2, direction -1, current 0.5 adds -2.1,
        // giving -1.6.
        rigidbody.AddForce(new Vector3((speed * 0.8f * direction - rigidbody.velocity.x), 0, 0), ForceMode.VelocityChange);
    }
  }

  public virtual void Update() {
    foreach (Touch touch in Input.touches) {
      if (touch.phase == TouchPhase.Began && speedToggle.HitTest(touch.position)) {
        fingerId = touch.fingerId;
        buttonId = "speedToggle";
        speedToggle.texture = speedToggle_active;
      }
      if (touch.phase == TouchPhase.Ended) {
        if (CanAnimate()) {
          // Counts only when the finger that pressed the button releases over it; clearing
          // buttonId stops later releases from toggling again.
          if ((buttonId == "speedToggle" && speedToggle.HitTest(touch.position) && touch.fingerId == fingerId)) {
            sound_and_backgr.SoundPlay("speed_toggle");
            buttonId = "";
            speedWas = speed;
            // From 0 this gives 1, so pressing the button while hidden also brings the turtle out.
            speed = ((speed == 1) ? 2 : 1);
            speedLast = speed;
            isAnimated = false;
            nextFrame = true;
          }
          rayPos = Camera.main.ScreenToWorldPoint(touch.position);
          // Casts along +z for 50 units from the touch's world point; break makes several turtle
          // colliders toggle only once.
          hits = Physics.RaycastAll(rayPos, new Vector3(0, 0, 1), 50);
          foreach (RaycastHit ray in hits) {
            if (ray.transform.root.name == "turtle") {
              speedWas = speed;
              speed = ((speed != 0) ? 0 : speedLast);
              isAnimated = false;
              nextFrame = true;
              break;
            }
          }
        }
        // Restores the idle button texture when the pressing finger lifts anywhere; at speed 0 it
        // shows the speed that will resume.
        if (touch.fingerId == fingerId) {
          if (speed == 1) {
            speedToggle.texture = speedToggle_1;
          }
          else if (speed == 2) {
            speedToggle.texture = speedToggle_2;
          }
          else {
            speedToggle.texture = ((speedLast == 1) ? speedToggle_1 : speedToggle_2);
          }
        }
      }
    }
    // Shell changes are tested first, so 0 to 2 runs GetOut rather than the fast walk; one clip
    // starts per pass.
    if (nextFrame) {
      if (speedWas == 0 && speed != 0) {
        GetOut();
        nextFrame = false;
        isAnimated = true;
        turtleIsGettingOut = true;
      }
      else if (speedWas != 0 && speed == 0) {
        GetIn();
        nextFrame = false;
        isAnimated = true;
        turtleIsGettingIn = true;
      }
      else if (speedWas != 1 && speed == 1) {
        SlowSpeedAnimation();
        nextFrame = false;
        isAnimated = true;
      }
      else if (speedWas != 2 && speed == 2) {
        FastSpeedAnimation();
        nextFrame = false;
        isAnimated = true;
      }
    }
    if (turtleIsGettingOut && spriteAnimation.IsPaused()) {
      // Sets speedWas to differ from the resumed speed so the next pass starts its walk clip; e.g.
      // speedLast 2 gives speedWas 1, matching the fast branch.
      speedWas = speedLast != 1 ? 1 : 2;
      turtleIsGettingOut = false;
      isAnimated = false;
      nextFrame = true;
      // The head collider is enabled only once fully out and disabled once fully in.
      head.enabled = true;
    }
    else if (turtleIsGettingIn && spriteAnimation.IsPaused()) {
      turtleIsGettingIn = false;
      head.enabled = false;
    }
    if (turtleIsTurning && spriteAnimation.IsPaused()) {
      turtleIsTurning = false;
      if (TurtleIsOut()) {
        nextFrame = true;
      }
    }
  }

  public virtual void OnCollisionStay(Collision collisionInfo) {
    foreach (ContactPoint contact in collisionInfo.contacts) {
      // Grounded only while a contact uses the collider named footCollider; with no contacts this
      // is not called, so isGrounded keeps its last value.
      if (contact.thisCollider.name == "footCollider") {
        isGrounded = true;
        return;
      }
    }
    isGrounded = false;
  }

  public virtual void SlowSpeedAnimation() {
    spriteAnimation.Stop();
    spriteAnimation.SetFrameDelay(0.1f);
    // Walk loops frames 1–14 at 0.1 s; the fast clip uses 17–30 at 0.05 s, with the sheet chosen
    // by direction.
    spriteAnimation.SetStartEnd(1, 14);
    spriteAnimation.SetAnimation();
    renderer.material.mainTexture = (direction != 1) ? turtle_left : turtle_right;
    spriteAnimation.Once(false);
    spriteAnimation.Play();
  }

  public virtual void FastSpeedAnimation() {
    spriteAnimation.Stop();
    spriteAnimation.SetFrameDelay(0.05f);
    spriteAnimation.SetStartEnd(17, 30);
    spriteAnimation.SetAnimation();
    renderer.material.mainTexture = (direction != 1) ? turtle_left : turtle_right;
    spriteAnimation.Once(false);
    spriteAnimation.Play();
  }

  public virtual void GetIn() {
    spriteAnimation.Stop();
    spriteAnimation.SetFrameDelay(0.05f);
    // In and out share the turtle_in_out sheet; Once(true) plays a single pass so Update can
    // detect its end through IsPaused.
    if (direction == 1) {
      spriteAnimation.SetStartEnd(1, 6);
    }
    else {
      spriteAnimation.SetStartEnd(13, 18);
    }
    spriteAnimation.SetAnimation();
    spriteAnimation.Stop();
    renderer.material.mainTexture = turtle_in_out;
    spriteAnimation.Once(true);
    spriteAnimation.Play();
  }

  public virtual void GetOut() {
    spriteAnimation.Stop();
    spriteAnimation.SetFrameDelay(0.05f);
    if (direction == 1) {
      spriteAnimation.SetStartEnd(6, 11);
    }
    else {
      spriteAnimation.SetStartEnd(18, 23);
    }
    spriteAnimation.SetAnimation();
    spriteAnimation.Stop();
    renderer.material.mainTexture = turtle_in_out;
    spriteAnimation.Once(true);
    spriteAnimation.Play();
  }

  public virtual void TurnTurtle(bool isOut) {
    rigidbody.isKinematic = true;
    // Uses the current direction, so SetDir must be called before this; y is 180 for -1 and 0
    // otherwise.
    float turnAngle = ((direction == -1) ? 180 : 0);
    Quaternion turn = colliders.rotation;
    Vector3 euler = turn.eulerAngles;
    euler.y = turnAngle;
    turn.eulerAngles = euler;
    colliders.rotation = turn;
    rigidbody.isKinematic = false;
    turtleIsTurning = true;
    spriteAnimation.Stop();
    spriteAnimation.SetFrameDelay(0.1f);
    if (isOut) {
      if (direction == -1) {
        spriteAnimation.SetStartEnd(1, 7);
      }
      else {
        spriteAnimation.SetStartEnd(7, 13);
      }
    }
    else if (direction == -1) {
      spriteAnimation.SetStartEnd(17, 23);
    }
    else {
      spriteAnimation.SetStartEnd(23, 29);
    }
    spriteAnimation.SetAnimation();
    spriteAnimation.Stop();
    renderer.material.mainTexture = turtle_turn;
    spriteAnimation.Once(true);
    spriteAnimation.Play();
  }

  /// <summary>
  /// True only after the last toggle's clip has started and no in/out or turn clip is running.
  /// </summary>
  public virtual bool CanAnimate() {
    bool tmp;
    tmp = isAnimated;
    if (tmp) {
      tmp = !turtleIsGettingOut;
    }
    if (tmp) {
      tmp = !turtleIsGettingIn;
    }
    if (tmp) {
      tmp = !turtleIsTurning;
    }
    return tmp;
  }

  public virtual int GetDir() {
    return direction;
  }

  public virtual void SetDir(int d) {
    direction = d;
  }


  public virtual bool TurtleIsOut() {
    // Counts as out at any nonzero speed, including while the get-out clip is still playing.
    return !(speed == 0);
  }

  public virtual void Main() {}
}
