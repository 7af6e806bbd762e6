/*
 * Empty subclass of BaseMonoBehaviour that adds no members of its own.
 */
using UnityEngine;

namespace Base
{
    public class BaseCamera : BaseMonoBehaviour
    {

    }
}
