/*
 * Storage contract to load, save and check named data held as strings.
 */
using UnityEngine;


public interface IDataIO
{
    string Load(string dataName);
    bool Save(string dataName, string data);
    bool CheckDataExsits(string dataName);
}
