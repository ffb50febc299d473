/*
 * Carries the outcome of one command: callers subscribe to Success, Error or Complete, and the
 * code doing the work calls RespondSuccess or RespondError. Each early subscriber is kept both in
 * a private event and in a list, so after the response every handler can be detached. Once a
 * result is stored, later subscribers run at once with it instead of waiting, so subscribing
 * before or after the response both work.
 */
using System;
using System.Collections.Generic;

public class Responder<S>
{
    /// <summary>
    /// A non-null value marks the responder as answered for late subscribers; a null success value
    /// is not remembered, so later Success and Complete subscribers are stored rather than called.
    /// </summary>
    private S successResponse;
    private ErrorResult errorResponse;

    /// <summary>
    /// Mirror each event's subscribers so RemoveListeners can subtract them one by one.
    /// </summary>
    private List<NotifySuccess> _successListeners = new List<NotifySuccess>();
    private List<NotifyError> _errorListeners = new List<NotifyError>();
    private List<NotifyComplete> _completeListeners = new List<NotifyComplete>();

    public string Command;
    public object Parameter;

    public delegate void NotifySuccess(S param);
    private event NotifySuccess _success;
    public event NotifySuccess Success
    {
        add
        {
            // Late subscriber: it is called immediately with the stored result and not registered.
            if (successResponse != null)
            {
                value(successResponse);
                return;
            }

            _success += value;
            _successListeners.Add(value);
        }
        remove
        {
            _success -= value;
            _successListeners.Remove(value);
        }
    }

    public delegate void NotifyError(ErrorResult error);
    private event NotifyError _error;
    public event NotifyError Error
    {
        add
        {
            if (errorResponse != null)
            {
                value(errorResponse);
                return;
            }

            _error += value;
            _errorListeners.Add(value);
        }
        remove
        {
            _error -= value;
            _errorListeners.Remove(value);
        }
    }

    public delegate void NotifyComplete();
    private event NotifyComplete _complete;
    public event NotifyComplete Complete
    {
        add 
        {
            // Complete follows either outcome, so any stored result triggers it for late
            // subscribers.
            if (errorResponse != null || successResponse != null)
            {
                value();
                return;
            }

            _complete += value;
            _completeListeners.Add(value);
        }
        remove
        {
            _complete -= value;
            _completeListeners.Remove(value);
        }
    }

    public void RespondSuccess(S param)
    {
        successResponse = param;

        if(_success != null)
        {
            _success(param);
        }

        // Complete runs after the Success handlers, then all handlers are detached so earlier
        // subscribers are not called again.
        OnComplete();
        RemoveListeners();
    }

    public void RespondError(ErrorResult error)
    {
        errorResponse = error;

        if(_error != null)
        {
            _error(error);

            // Error handlers are detached right after they run; RemoveListeners repeats this for
            // all three events.
            NotifyError[] invocationList = new NotifyError[_errorListeners.Count];
            _errorListeners.CopyTo(invocationList);
            
            foreach(NotifyError listener in invocationList)
            {
                _error -= listener;
            }
        }

        OnComplete();
        RemoveListeners();
    }

    void OnComplete()
    {
        if(_complete != null)
        {
            _complete();
        }
    }

    void RemoveListeners()
    {
        // Handlers are subtracted from the events only; the lists keep their entries.
        NotifySuccess[] invocationSuccessList = new NotifySuccess[_successListeners.Count];
        _successListeners.CopyTo(invocationSuccessList);
        
        foreach(NotifySuccess listener in invocationSuccessList)
        {
            _success -= listener;
        }

        NotifyError[] invocationErrorList = new NotifyError[_errorListeners.Count];
        _errorListeners.CopyTo(invocationErrorList);

        foreach (NotifyError listener in invocationErrorList)
        {
            _error -= listener;
        }

        NotifyComplete[] invocationCompleteList = new NotifyComplete[_completeListeners.Count];
        _completeListeners.CopyTo(invocationCompleteList);

        foreach (NotifyComplete listener in invocationCompleteList)
        {
            _complete -= listener;
        }
    }
}
