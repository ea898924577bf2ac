// Stand-in for the Unity engine: Renderer. Renders nothing; runs scripts frame by frame.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return this.m_Enabled; }
            set { this.m_Enabled = value; }
        }
    }
}
