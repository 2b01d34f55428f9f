/*
 * A component with no fields or behavior.
 */
using UnityEngine;

public class OffersManager : MonoBehaviour
{
}
