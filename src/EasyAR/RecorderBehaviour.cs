/*
 * Empty subclass that makes the recorder base behaviour an attachable component.
 */
using UnityEngine;
namespace EasyAR
{
    public class RecorderBehaviour : RecorderBaseBehaviour
    {
        
    }
}
