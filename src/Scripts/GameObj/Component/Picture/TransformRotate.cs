/*
 * Serializable pair of an image and the Euler rotation to apply to it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BRAVOLIO
{
    [System.Serializable]
    public class TransformRotate
    {
        public Image m_RotateImages;
        public Vector3 m_Rotate;
    }
}
