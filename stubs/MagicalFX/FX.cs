// Stand-in for the MagicalFX effect scripts: the magic flies to its target and hits it as the
// caster's melee blow would, then goes.
using UnityEngine;

namespace MagicalFX
{
    public class FX_HitSpawner : MonoBehaviour
    {
        public PlayerUnit m_SentUnit;
        public bool bByPlayer;
        public int iType;
    }

    public class FX_Mover : MonoBehaviour
    {
        public EnemyUnit m_TargetEnemy;
        const float Speed = 40f;

        void Update()
        {
            if (m_TargetEnemy == null)
            {
                Destroy(gameObject);
                return;
            }
            Vector3 to = m_TargetEnemy.transform.position - transform.position;
            float step = Speed * Time.deltaTime;
            if (to.magnitude > step + 1f)
            {
                transform.position += to.normalized * step;
                return;
            }
            FX_HitSpawner spawner = GetComponent<FX_HitSpawner>();
            if (spawner.m_SentUnit != null)
                m_TargetEnemy.DMGReciever(spawner.m_SentUnit.iBasicDMG, false, spawner.bByPlayer, spawner.m_SentUnit, 1f);
            Destroy(gameObject);
        }
    }
}
