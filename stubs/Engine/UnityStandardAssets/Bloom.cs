// Stand-in for the Standard Assets image effect Bloom (a camera script): it draws nothing here;
// only its enabled flag is used.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Bloom : MonoBehaviour
    {
    }
}
