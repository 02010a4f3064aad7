// Stand-in for the Tiled map importer's runtime: the base components of imported layers and objects.
using UnityEngine;

namespace Tiled2Unity
{
    public class Layer : MonoBehaviour
    {
    }

    public class TmxObject : MonoBehaviour
    {
    }
}
