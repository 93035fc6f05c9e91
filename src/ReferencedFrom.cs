using UnityEngine;

/// <summary>
/// ReferencedFrom这个脚本标注了这个场景由哪个脚本打开
/// </summary>
public class ReferencedFrom : MonoBehaviour
{
}
