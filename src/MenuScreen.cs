/*
 * Base for menu screens: SetData stores the result callback from screenData, and subclasses handle
 * the text themselves.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuScreen : MonoBehaviour 
{
	public delegate void ResultDelegate(bool result);
	public struct screenData
	{
		public	ResultDelegate resultDelegate;
		public	string text;
	}
	protected ResultDelegate m_resultDelegate;


	public virtual void SetData(screenData data)
	{
		m_resultDelegate = data.resultDelegate;
	}
}
