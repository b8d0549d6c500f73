/*
 * Picks stored objects at random in proportion to their weights, keeping m_sum equal to the total
 * of all weights. For example, weights 1 and 3 give a total of 4; a draw of 0.7 returns the first
 * object, and 2.5 returns the second.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeightedList {

	public struct weightStruct {
		public Object	obj;
		public float	weight;
	}

	private List<weightStruct> m_list;
	private float m_sum;

	public WeightedList() {}

	public void Add(Object o, float weight)
	{
		if(m_list == null) m_list = new List<weightStruct>();
		weightStruct s = new weightStruct();
		s.obj = o;
		s.weight = weight;
		m_list.Add(s);
		m_sum += weight;
	}

	public float GetWeight(int index)
	{
		// An index past the end gives -1 instead of throwing.
		if(index >= m_list.Count) return -1;
		return m_list[index].weight;
	}

	public void AdjustWeight(int index, float weight)
	{
		if(index >= m_list.Count) return;
		weightStruct s = m_list[index];
		float diff = s.weight;
		s.weight = weight;
		m_list[index] = s;

		m_sum += weight;
		m_sum -= diff;

	}

	public void Clear()
	{
		m_list.Clear();
		m_list = null;
		m_sum = 0;
	}

	public Object GetRandomObject()
	{
		// Needs at least one Add since construction or the last Clear, because it walks m_list.
		float r = UnityEngine.Random.Range(0, m_sum);
		float runningWeight = 0;
		foreach(weightStruct s in m_list)
		{
			runningWeight += s.weight;
			if(r <= runningWeight)
			{
				return s.obj;
			}
		}
		return m_list[m_list.Count - 1].obj;//if we are here, we are mismatched, return the last object
	}
}
