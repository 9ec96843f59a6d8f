/*
 * Records timed positions, and on the first evaluation turns them into separate x and y
 * AnimationCurves and then drops the raw list. TimeLength reads the last recorded time from the
 * list before that, and a cached copy afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReplayData {
	private class Point {
		public float time;
		public Vector3 position;
		
		public Point(float t, Vector3 pos) {
			time = t;
			position = pos;
		}
	}
	
	public bool Completed { get { return completed; } set { completed = value; } }
	public int Score { get { return score; } set { score = value; } }

	private List<Point> points = new List<Point>();
	
	private bool completed;
	private AnimationCurve positionX;
	private AnimationCurve positionY;
	private int score;
	private float timeLength;
	
	public ReplayData(int capacity) {
		this.points.Capacity = capacity;
	}
	
	public void Add(float time, Vector3 position) {
		this.points.Add(new Point(time, position));
	}
	
	/// <summary>
	/// Runs once, with a null list marking it done; the length is cached before the list is dropped
	/// because TimeLength reads it from the list.
	/// </summary>
	private void finalize() {
		if(points != null) {
			this.positionX = new AnimationCurve();
			this.positionY = new AnimationCurve();
			
			foreach(Point p in points) {
				positionX.AddKey(p.time, p.position.x);
				positionY.AddKey(p.time, p.position.y);
			}
			timeLength = TimeLength();
			this.points = null;
		}
	}
	
	public Vector2 EvaluatePosition(float t) {
		finalize();
		return new Vector2(positionX.Evaluate(t), positionY.Evaluate(t));
	}
	
	public float TimeLength() {
		if(points != null) {
			// Takes the time of the last point added as the length.
			return points[points.Count-1].time;
		}
		else {
			return timeLength;
		}
	}
}
