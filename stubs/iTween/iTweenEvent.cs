// Stand-in for the iTween asset's iTweenEvent: only its type is used, as a field's type.
using UnityEngine;

public class iTweenEvent : MonoBehaviour {
}
