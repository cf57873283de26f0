/*
 * Keeps a link to a separate GameObject so that effect speed changes and recursive activation
 * reach it through NsEffectManager, even though it is not a child.
 */
using UnityEngine;

public class NcDetachObject : NcEffectBehaviour
{
    public GameObject m_goDetachObject;

    /// <summary>
    /// Adds the component to goDest and points it at goSrc, which is the object that will receive
    /// the forwarded calls.
    /// </summary>
    public static NcDetachObject Create(GameObject goDest, GameObject goSrc)
    {
        NcDetachObject t = goDest.AddComponent<NcDetachObject>() as NcDetachObject;

        t.m_goDetachObject = goSrc;

        return t;
    }

    public override void OnUpdateEffectSpeed(float fTimeScale, bool boAttach)
    {
        // Speed is passed on only when boAttach is true.
        if (boAttach == false)
            return;

        NsEffectManager.AdjustSpeedRuntime(m_goDetachObject, fTimeScale);
    }

    public override void OnSetActiveRecursively(bool boActive)
    {
        if (m_goDetachObject != null)
            NsEffectManager.SetActiveRecursively(m_goDetachObject, boActive);
    }
}
