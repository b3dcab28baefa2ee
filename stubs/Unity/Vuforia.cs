// Stand-in for Vuforia's Unity package, not Vuforia's code: the TrackableBehaviour members that Default calls, plus
// InformarEstado, through which the camera's stand-in (example/, tests/) reports a new tracking status.
using System;
using UnityEngine;

namespace Vuforia
{
    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { NO_POSE, LIMITED, DETECTED, TRACKED, EXTENDED_TRACKED }

        public enum StatusInfo { NORMAL }

        public struct StatusChangeResult
        {
            public Status PreviousStatus, NewStatus;
        }

        event Action<StatusChangeResult> cambios;

        public string TrackableName => gameObject.name;
        public Status CurrentStatus { get; private set; } = Status.NO_POSE;
        public StatusInfo CurrentStatusInfo => StatusInfo.NORMAL;

        public void RegisterOnTrackableStatusChanged(Action<StatusChangeResult> callback) => cambios += callback;

        public void UnregisterOnTrackableStatusChanged(Action<StatusChangeResult> callback) => cambios -= callback;

        public void InformarEstado(Status nuevo)
        {
            var cambio = new StatusChangeResult { PreviousStatus = CurrentStatus, NewStatus = nuevo };
            CurrentStatus = nuevo;
            cambios?.Invoke(cambio);
        }
    }
}
