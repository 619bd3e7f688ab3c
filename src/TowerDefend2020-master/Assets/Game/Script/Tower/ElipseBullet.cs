/*
 * Fires a ring of lightning parts outward. Each part moves along its own offset from the parent at
 * the parent's speed. It damages the first enemy it touches and hides, or it hides after timeLive
 * seconds. ElipseBullet records each part's direction and start position once in Start, and Init
 * reactivates and rewinds every part.
 */
using UnityEngine;
using Unit.Enemy;
using Unit.Bullet;

namespace Unit.Bullet{
    public class ElipseLightingComponent : MonoBehaviour{
        public ElipseBullet myParent;
        public Vector3 dir;
        public Vector3 origin;

        private void OnTriggerEnter2D (Collider2D other) {
            // Any collider that enters is expected to carry an EnemyController.
            EnemyController temp = other.GetComponent<EnemyController>();
            temp.TakeDamage(myParent.damage);
            gameObject.SetActive(false);
        }

        void Update () {
            transform.position += Time.deltaTime*dir*myParent.speed;
        }

        public void Init () {
            transform.localPosition = origin;
            // Cancelling first stops an earlier Hide timer from cutting a restarted flight short.
            CancelInvoke("Hide");
            Invoke("Hide", myParent.timeLive);
        }

        private void Hide() {
            gameObject.SetActive(false);
        }
    }
}
   

public class ElipseBullet : BaseBullet
{
    public float damage;
    public float speed;
    public float timeLive;
    public ElipseLightingComponent[] myComponent;

    private void Start() {
        for(int i=0; i<myComponent.Length; i++) {

            // dir is not normalized, so parts farther from the center move faster.
            myComponent[i].dir = myComponent[i].transform.position - transform.position;
            myComponent[i].origin = myComponent[i].transform.localPosition;
        }
    }

    public override void Init()
    {
        for(int i=0; i<myComponent.Length; i++) {
            myComponent[i].gameObject.SetActive(true);
            myComponent[i].Init();
        }
    }
}
