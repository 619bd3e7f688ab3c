/*
 * Slows its host: Init sets the host's speed to originSpeed times (1 - slowScale) and the animator
 * speed to 1 - slowScale, tints the sprite and plays the status animation. Expire resets speed to
 * originSpeed, sets the tint to white and the animator speed to 1, then runs the base cleanup. The
 * status is positioned at the host's origin, not at its effectPoint.
 */
using UnityEngine;
using Unit.Status;

public class SlowStatus : BaseStatus
{
     public Color slowColor;
     public Animator myAnim;
     [Range(0, 1)]
     public float slowScale;
     public override void Init()
     {
          transform.parent = myHost.transform;
          transform.position = myHost.transform.position;
          myHost.status.Add(this);
          Invoke("Expire", timeOfEffect);
          transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
          // originSpeed 2 with slowScale 0.4 gives speed 1.2 and an animation speed of 0.6.
          myHost.speed = myHost.originSpeed * (1 - slowScale);
          myHost.myRenderer.color = slowColor;
          myHost.animator.speed = 1 - slowScale;
          myAnim.Play("start");

     }
     public override void Expire()
     {
          // Restores the base values, not whatever speed the host had before this status.
          myHost.speed = myHost.originSpeed;
          myHost.myRenderer.color = Color.white;
          myHost.animator.speed = 1;
          base.Expire();

     }

}
