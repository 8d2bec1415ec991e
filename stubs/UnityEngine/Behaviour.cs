// Stand-in for Unity's Behaviour: a component that can be enabled; toggling sends OnEnable/OnDisable.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        internal bool awoken, started, enableSent;

        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (value == enabledFlag) return;
                enabledFlag = value;
                if (destroyed || go == null || go.template || !go.activeInHierarchy) return;
                if (value) { if (!awoken) EngineHost.Activate(this); else EngineHost.SendEnable(this); }
                else EngineHost.SendDisable(this);
            }
        }
        public bool isActiveAndEnabled => enabledFlag && go != null && go.activeInHierarchy;
    }
}
