/*
 * Status that disables a tower instead of affecting an enemy: Init parents it to the target tower,
 * sets the tower's isDisable and schedules Expire, and Expire clears the flag before the base
 * cleanup. Because myHost is not set and the host list is not touched, the base Expire finds no
 * host to unregister from; Boss2 skips towers with isDisable set, so a webbed tower is not chosen
 * again until this status expires.
 */
using Unit.Status;
using Unit.Tower;

public class WebStatus : BaseStatus
{
     public BaseTower target;
     public override void Init()
     {
          transform.parent = target.transform;
          transform.position = target.transform.position;
          target.isDisable = true;
          Invoke("Expire", timeOfEffect);
     }
     public override void Expire()
     {
          target.isDisable = false;
          base.Expire();
     }
}
