// Stand-in for the engine's glow image effect (a renderer's part): nothing is drawn.
public class GlowEffect : UnityEngine.MonoBehaviour { }
