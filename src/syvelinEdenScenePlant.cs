/*
 * Unity component that wraps a syvelinEdenScenePlantController. Awake creates it and initialises
 * it on this transform, Update and pause events are forwarded to it, and OnDestroy terminates it.
 */
using UnityEngine;
using syvelin.Unity;
using syvelin.Unity.Gui;

public class syvelinEdenScenePlant : MonoBehaviour
{	
	syvelinEdenScenePlantController m_controller = null;
	public syvelinIEdenScenePlantController syvelinController
	{
		get { return m_controller; }
	}

	void Awake()
	{
		useGUILayout = false;

		m_controller = new syvelinEdenScenePlantController();
		
		m_controller.Init(transform);
	}
	void OnDestroy()
	{		
		m_controller.Term();
		m_controller = null;
	}
	void OnApplicationPause(bool bPause)
	{
		m_controller.Pause(bPause);
	}
	void Start()
	{
	}
	void Update()
	{
		m_controller.Update();
	}
}
