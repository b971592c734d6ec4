/*
 * Receives in-app purchase outcomes (item listing, success, failure, cancellation and restore),
 * each with product ID, quantity, hub user ID, order key and an opaque state object.
 */
using UnityEngine;

public interface IInAppCallback
{
    void GET_ITEM_LIST(string pid, int quantity, string hubuid, string orderKey, object stateValue);

    void BUY_SUCCESS(string pid, int quantity, string hubuid, string orderKey, object stateValue);

    void BUY_FAILED(string pid, int quantity, string hubuid, string orderKey, object stateValue);

    void BUY_CANCELED(string pid, int quantity, string hubuid, string orderKey, object stateValue);

    void RESTORE_SUCCESS(string pid, int quantity, string hubuid, string orderKey, object stateValue);
}
