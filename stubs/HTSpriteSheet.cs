// Stand-in for the HTSpriteSheet sprite-sheet effect component: it keeps its size; nothing is drawn.
public class HTSpriteSheet : UnityEngine.MonoBehaviour {
	public float size = 1f;
}
