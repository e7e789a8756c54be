/*
 * Service setup contract, run either at once through Setup or step by step through the SetupAsync
 * enumerator.
 */
using System.Collections;

public interface ISystemService
{
	void Setup ();

	IEnumerator SetupAsync();
}
