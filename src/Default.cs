using UnityEngine;
using Vuforia;
using UnityEngine.Events;

/// <summary>
/// Vuforia tracking handler for one page target. It drives this object's Animator and the Animator
/// on the object named "CanvasPrincipal", and raises the Inspector events.
/// </summary>
public class Default : MonoBehaviour{
    /// <summary>
    /// A custom handler that can be set in the Inspector panel to get
    /// a callback when the status of the trackable changes
    /// </summary>
    public UnityEvent OnTargetFound;

    /// <summary>
    /// A custom handler that can be set in the Inspector panel to get
    /// a callback when the status of the trackable changes
    /// </summary>
    public UnityEvent OnTargetLost;

    /// <summary>
    /// Fields set via the Inspector panel
    /// </summary>
    public enum TrackingStatusFilter{
        Tracked,
        Tracked_ExtendedTracked,
        Tracked_ExtendedTracked_Limited
    }
    /// <summary>
    /// The default also treats EXTENDED_TRACKED and LIMITED as visible, so a page stays "found"
    /// while tracking is degraded.
    /// </summary>
    public TrackingStatusFilter StatusFilter = TrackingStatusFilter.Tracked_ExtendedTracked_Limited;


    /// <summary>
    /// These protected variables can be used by sub-classes extending this
    /// functionality.
    /// </summary>
    protected TrackableBehaviour mTrackableBehaviour;
    protected TrackableBehaviour.Status m_PreviousStatus;
    protected TrackableBehaviour.Status m_NewStatus;
    protected bool m_CallbackReceivedOnce = false;

    GameObject CanvasPrincipal;
    Animator AnimatorControllerCanvasPrincipal;

    void Awake()
    {
        // GameObject.Find only returns active objects. If none is named "CanvasPrincipal", the
        // next line throws a NullReferenceException.
        CanvasPrincipal = GameObject.Find("CanvasPrincipal");
        AnimatorControllerCanvasPrincipal = CanvasPrincipal.GetComponent<Animator>();
    }

    protected virtual void Start()
    {
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        // Without a TrackableBehaviour on this object no callback is registered, so found and lost
        // never fire.
        if (mTrackableBehaviour)
            mTrackableBehaviour.RegisterOnTrackableStatusChanged(OnTrackableStatusChanged);
    }


    protected virtual void OnDestroy()
    {
        // Mirrors the registration in Start so the trackable stops calling into a destroyed
        // handler.
        if (mTrackableBehaviour)
            mTrackableBehaviour.UnregisterOnTrackableStatusChanged(OnTrackableStatusChanged);
    }


    /// <summary>
    /// Called when the tracking state changes.
    /// </summary>
    private void OnTrackableStatusChanged(
        TrackableBehaviour.StatusChangeResult statusChangeResult)
    {
        m_PreviousStatus = statusChangeResult.PreviousStatus;
        m_NewStatus = statusChangeResult.NewStatus;

        Debug.LogFormat("Trackable {0} {1} -- {2}",
            mTrackableBehaviour.TrackableName,
            mTrackableBehaviour.CurrentStatus,
            mTrackableBehaviour.CurrentStatusInfo);

        HandleTrackableStatusChanged();
    }


    /// <summary>
    /// Called whenever the tracking state of the trackable changes
    /// Note: This method is also called the first time tracking evaluation
    /// has finished, to notify whether or not the trackable has been found
    /// </summary>
    protected virtual void HandleTrackableStatusChanged()
    {
        // Events fire only on a change between renderable and non-renderable. With the default
        // filter, TRACKED to EXTENDED_TRACKED fires nothing.
        if (!ShouldBeRendered(m_PreviousStatus) &&
            ShouldBeRendered(m_NewStatus))
        {
            OnTrackingFound();
        }
        else if (ShouldBeRendered(m_PreviousStatus) &&
            !ShouldBeRendered(m_NewStatus))
        {
            OnTrackingLost();
        }
        else if (!m_CallbackReceivedOnce && !ShouldBeRendered(m_NewStatus))
        {
            // This is the first time we are receiving this callback, and the
            // trackable is not being tracked.  So we need to manually trigger
            // the Tracking Lost event.
            OnTrackingLost();
        }

        // Set after the checks so the first-callback branch can run at most once.
        m_CallbackReceivedOnce = true;
    }


    /// <summary>
    /// Convenience method to determine if the trackable should be rendered
    /// or not, given its current tracking status and tracking status filter.
    /// </summary>
    protected bool ShouldBeRendered(TrackableBehaviour.Status status)
    {
        // DETECTED and TRACKED count as visible under every filter value. Any status not accepted
        // below returns false.
        if (status == TrackableBehaviour.Status.DETECTED ||
            status == TrackableBehaviour.Status.TRACKED)
        {
            // always render if status is DETECTED or TRACKED
            return true;
        }

        //extendido y limitado  esta activo por defecto
        if (StatusFilter == TrackingStatusFilter.Tracked_ExtendedTracked &&
            status == TrackableBehaviour.Status.EXTENDED_TRACKED)
        {
            // in status EXTENDED_TRACKED and we allow rendering extended tracked
            return true;
        }

        //extendido y limitado
        if (StatusFilter == TrackingStatusFilter.Tracked_ExtendedTracked_Limited)
        {
            if ((status == TrackableBehaviour.Status.EXTENDED_TRACKED ||
                status == TrackableBehaviour.Status.LIMITED))
            {
                // in status EXTENDED_TRACKED or LIMITED and we allow rendering
                // extended tracked and limited
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// Called when the trackable is found; updates the animators accordingly.
    /// </summary>
    protected virtual void OnTrackingFound()
    {

        if (mTrackableBehaviour)
        {
            // Both canvas parameters change together so the canvas leaves the searching state as
            // the page appears. The next line requires an Animator on this same object.
            AnimatorControllerCanvasPrincipal.SetBool("paginaDetectada",true);
            AnimatorControllerCanvasPrincipal.SetBool("buscando", false);
            GetComponent<Animator>().SetBool("paginaDetectada",true);

            Debug.Log("Página ENCONTRADA");

        }

        // Invoke OnTargetFound
        if (OnTargetFound != null)
            OnTargetFound.Invoke();
    }


    /// <summary>
    /// Called when the trackable is lost; updates the animators accordingly.
    /// </summary>
    protected virtual void OnTrackingLost()
    {
        if (mTrackableBehaviour)
        {
            // Exact inverse of OnTrackingFound, so the canvas returns to searching.
            AnimatorControllerCanvasPrincipal.SetBool("paginaDetectada", false);
            AnimatorControllerCanvasPrincipal.SetBool("buscando", true);
            GetComponent<Animator>().SetBool("paginaDetectada", false);
            Debug.Log("Página perdidaPERDICES");


        }
        // Invoke OnTargetLost
        if (OnTargetLost != null)
            OnTargetLost.Invoke();
    }
}
