using System.Collections;
using UnityEngine;

namespace RaidBoss
{
    /// <summary>
    /// One part of a special phase: it stays in the level for its duration, then removes itself.
    /// </summary>
    public class BossComponent : MonoBehaviour
    {
        [SerializeField]
        private float _duration = 5f;

        public IEnumerator RunComponentsCoroutine()
        {
            yield return new WaitForSeconds(_duration);
            Destroy(gameObject);
        }
    }
}
