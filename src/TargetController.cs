using UnityEngine;
using GooglePlayGames.BasicApi.Multiplayer;

/// <summary>
/// Places this object at most 3 units from its parent in the direction of the assigned enemy;
/// EnemyTransform must be set before the first Update.
/// </summary>
public class TargetController : MonoBehaviour
{

	private Transform myEnemyTransform;
	private Transform localPlayer;
	void Start ()
	{
		localPlayer = transform.parent.transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The world offset toward the enemy, clamped to length 3, is added to the parent's position.
		transform.position = localPlayer.position + Vector3.ClampMagnitude (myEnemyTransform.position - localPlayer.position, 3);
	}

	public Transform EnemyTransform {
		set {
			myEnemyTransform = value;
		}
	}
}
