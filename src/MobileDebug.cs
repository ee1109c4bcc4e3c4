/*
 * Shows log messages as coloured text rows inside an on-screen scroll view, so logs can be read on
 * a device. Awake copies the inspector references into static fields and sets canCreate; every
 * static Log method returns at once until that has happened, so calls made before a configured
 * instance wakes are dropped. Each message instantiates the prefab under the content transform and
 * is prefixed with the row count, which already includes the new row, so the first message reads
 * "1. ...".
 */
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class MobileDebug : MonoBehaviour
{
    [SerializeField] private Transform debugContent;
    [SerializeField] private GameObject scrollView;

    [SerializeField] private GameObject textPrefab;
    private static Transform m_debugContent = null;
    private static GameObject m_prefabText;

    /// <summary>
    /// Static and only ever set true, so once one configured instance has woken, later instances
    /// without references do not turn logging off.
    /// </summary>
    private static bool canCreate;

    private bool isActive = true;

    private void Awake()
    {
        if (gameObject.activeSelf && debugContent != null && textPrefab != null)
        {
            m_debugContent = debugContent;
            m_prefabText = textPrefab;

            canCreate = true;
        }

        // The view is hidden only when no instance has enabled logging, and isActive then starts
        // false to match.
        if (!canCreate && scrollView != null)
        {
            scrollView.SetActive(false);
            isActive = false;
        }
    }

    public void EnableOrDisable()
    {
        if (!canCreate) return;

        isActive = !isActive;

        scrollView.SetActive(isActive);
    }

    public void Clear()
    {
        ClearConsole();
    }

    public static void ClearConsole()
    {
        if (!canCreate) return;

        // Destroy is deferred to the end of the frame, so childCount stays fixed while this loop
        // runs and every row is reached.
        for (int i = 0; i < m_debugContent.childCount; i++)
        {
            Destroy(m_debugContent.GetChild(i).gameObject);
        }
    }

    public static void Log(object message)
    {
        if (!canCreate) return;

        var textInstanciated = CreateText();
        textInstanciated.color = Color.white;
        textInstanciated.text = m_debugContent.childCount + ". " + message;
    }
    /// <summary>
    /// A frame of 1 names the method that called this one, and a larger frame walks further up the
    /// stack.
    /// </summary>
    public static void LogDiagnostics(object message, int frame=1)
    {
        if (!canCreate) return;

        var textInstanciated = CreateText();
        textInstanciated.color = Color.white;
        textInstanciated.text = m_debugContent.childCount + ". (" + new StackFrame(frame).GetMethod().Name+") " + message;
    }

    public static void LogError(object message)
    {
        if (!canCreate) return;

        var textInstanciated = CreateText();
        textInstanciated.color = Color.red;
        textInstanciated.text = m_debugContent.childCount + ". " + message;
    }
    public static void LogErrorDiagnostics(object message, int frame=1)
    {
        if (!canCreate) return;

        var textInstanciated = CreateText();
        textInstanciated.color = Color.red;
        textInstanciated.text = m_debugContent.childCount + ". (" + new StackFrame(frame).GetMethod().Name + ") " + message;
    }

    public static void LogWarning(object message)
    {
        if (!canCreate) return;

        var textInstanciated = CreateText();
        textInstanciated.color = Color.yellow;
        textInstanciated.text = m_debugContent.childCount + ". " + message;
    }
    public static void LogWarningDiagnostics(object message, int frame=1)
    {
        if (!canCreate) return;

        var textInstanciated = CreateText();
        textInstanciated.color = Color.yellow;
        textInstanciated.text = m_debugContent.childCount + ". (" + new StackFrame(frame).GetMethod().Name + ") " + message;
    }

    private static Text CreateText()
    {
        var instance = Instantiate(m_prefabText, m_debugContent, false);
        return instance.GetComponent<Text>();
    }
}
