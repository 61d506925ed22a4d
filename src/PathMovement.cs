using UnityEngine;

/// <summary>
/// While enabled, moves its object back and forth between the path points at Speed units a second
/// of game time. localScale.x is negative while it goes right.
/// </summary>
public class PathMovement : MonoBehaviour {
	public Transform[] points;
	public float Speed;
	int index;
	int step = 1;

	void Update () {
		var goal = points[index].position;
		var scale = transform.localScale;
		if(goal.x != transform.position.x)
			transform.localScale = new Vector3(Mathf.Abs(scale.x) * (goal.x > transform.position.x ? -1 : 1), scale.y, scale.z);
		transform.position = Vector3.MoveTowards(transform.position, goal, Speed * Time.deltaTime);
		if(transform.position == goal && points.Length > 1){
			if(index + step < 0 || index + step >= points.Length)
				step = -step;
			index += step;
		}
	}
}
