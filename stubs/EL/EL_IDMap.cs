// Stand-in for the studio library: EL_IDMapValue and EL_IDMap, values looked up by their IDs.
using System.Collections.Generic;

public interface EL_IDMapValue<K>
{
	K GetID();
}

public class EL_IDMap<K, V> where V : EL_IDMapValue<K>
{
	private Dictionary<K, V> mValues = new Dictionary<K, V>();
	private K mInvalidID;

	public EL_IDMap(V[] iValues, K iInvalidID)
	{
		mInvalidID = iInvalidID;
		foreach (V aValue in iValues) {
			if (IsValid(aValue.GetID())) mValues[aValue.GetID()] = aValue;
		}
	}

	public bool ContainsKey(K iID)
	{
		return IsValid(iID) && mValues.ContainsKey(iID);
	}

	public V this[K iID]
	{
		get { return ContainsKey(iID) ? mValues[iID] : default(V); }
	}

	private bool IsValid(K iID)
	{
		return iID != null && !EqualityComparer<K>.Default.Equals(iID, mInvalidID);
	}
}
