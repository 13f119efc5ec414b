/*
 * Exposes one inspector-assigned InputField reference and has no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
public class Exampl : MonoBehaviour
{
    public InputField data;
}
