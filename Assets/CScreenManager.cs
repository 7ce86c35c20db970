/// <summary>
/// Singleton manager that creates a CLogicGui on the first AddScreen call and then, on each manager
/// update, calls its OnUpdate followed by PostUpdate. Until a screen is added, updates do nothing.
/// Being added as a manager resets the container, which drops any screens added before.
/// </summary>
public class CScreenManager : CDralaviaManagerBase
{
    // singleton instance
    private static CScreenManager m_Instance = null;
    private CLogicGui m_GuiContainer = null;

    // singleton accessor
    public static CScreenManager Instance
    {
        get
        {
            return m_Instance;
        }
    }

    //------------------------------
    // DralaviaBaseManager functions
    protected override void OnAddManager()
    {
        m_GuiContainer = null;
        m_Instance = this;
    }
    protected override void OnRemoveManager()
    {
        m_Instance = null;
    }
    protected override void OnUpdateManager(float aTimeElapsed)
    {
        if (m_GuiContainer != null)
        {
            m_GuiContainer.OnUpdate();
            m_GuiContainer.PostUpdate();
        }
    }

    //-----------------------------
    // screen functions
    public void AddScreen(CGuiScreen _Screen)
    {
        if (m_GuiContainer == null)
        {
            m_GuiContainer = new CLogicGui();
        }
        m_GuiContainer.AddScreen(_Screen);
    }
}
