/*
 * Shows frames per second from a count taken each half second: the count is divided by 0.5, so 30
 * frames gives 60 FPS, then the count is reset.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowTestInfo : MonoBehaviour
{
	public Text info;
	const float fpsMeasurePeriod = 0.5f;
	private int m_FpsAccumulator = 0;
	private float m_FpsNextPeriod = 0;
	private int m_CurrentFps;
	const string display = "{0} FPS";
	// Use this for initialization
	void Start()
	{
		m_FpsNextPeriod = Time.realtimeSinceStartup + fpsMeasurePeriod;
	}

	// Update is called once per frame
	void Update()
	{
		m_FpsAccumulator++;
		if (Time.realtimeSinceStartup > m_FpsNextPeriod)
		{
			m_CurrentFps = (int) (m_FpsAccumulator / fpsMeasurePeriod);
			m_FpsAccumulator = 0;
			// Advancing by the period, rather than from the current time, keeps the periods evenly
			// spaced.
			m_FpsNextPeriod += fpsMeasurePeriod;
			info.text = string.Format(display, m_CurrentFps);
		}
    }
}
