/*
 * Asset of opponent names; GetName picks one uniformly at random.
 */
using UnityEngine;

namespace DA.Menu
{
    public class OpponentNamePool : ScriptableObject
    {
        public string[] names;

        public string GetName()
        {
            return names[Random.Range(0, names.Length)];
        }
    }
}
