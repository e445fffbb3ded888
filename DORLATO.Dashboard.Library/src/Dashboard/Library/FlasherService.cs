using System;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// Lets a flasher plug-in flash a phone while a flasher window (the handler) shows the
    /// progress. The flash information is given with SetInfo; the first plug-in instance that
    /// reads it owns the flash, and only the owner may change its state, report progress or
    /// errors, or ask for the password.
    /// </summary>
    internal sealed class FlasherService : IFlasherService
    {
        private readonly object _syncRoot = new object();
        private FlashInfo _flashInfo;
        private IFlasherHandler _handler;
        private object _owner;

        /// <summary>
        /// Gets a value telling whether a flash is being looked up or written.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                FlashInfo info = _flashInfo;
                return info != null && (info.State == FlashState.Lookup || info.State == FlashState.Start || info.State == FlashState.Progress);
            }
        }

        /// <summary>
        /// Sets the window that shows the flash; closing it ends the flash for the plug-in.
        /// </summary>
        public void SetHandler(IFlasherHandler handler)
        {
            lock (_syncRoot)
            {
                _handler = handler;
                if (handler != null && _flashInfo != null)
                {
                    handler.SetFlashInfo(_flashInfo);
                }
            }
        }

        /// <summary>
        /// Gives the information of a new flash; the previous owner loses the flash.
        /// </summary>
        public void SetInfo(FlashInfo flashInfo)
        {
            lock (_syncRoot)
            {
                _flashInfo = flashInfo;
                _owner = null;
                if (_handler != null && flashInfo != null)
                {
                    _handler.SetFlashInfo(flashInfo);
                }
            }
        }

        public FlashHandlerState GetFlashHandlerState(object instance)
        {
            lock (_syncRoot)
            {
                if (_flashInfo == null)
                {
                    return FlashHandlerState.NotOpen;
                }
                if ((_handler != null && _handler.IsClosed) || (_owner != null && !ReferenceEquals(_owner, instance)))
                {
                    return FlashHandlerState.Closed;
                }
                return FlashHandlerState.FlashInfo;
            }
        }

        public FlashInfo GetFlashInfo(object instance)
        {
            lock (_syncRoot)
            {
                if (GetFlashHandlerState(instance) != FlashHandlerState.FlashInfo)
                {
                    return null;
                }
                _owner = instance;
                return _flashInfo;
            }
        }

        public void SetPasswordRules(object instance, int minLength, int maxLength, string inputPattern, string valuePattern)
        {
            lock (_syncRoot)
            {
                if (!IsOwner(instance))
                {
                    return;
                }
                var rules = new PasswordRules
                {
                    PasswordType = PasswordType.Flash,
                    MinLength = minLength,
                    MaxLength = maxLength,
                    InputPattern = inputPattern,
                    ValuePattern = valuePattern
                };
                rules.TryGuessInputType();
                _flashInfo.PasswordRules = rules;
                if (_handler != null)
                {
                    _handler.SetPasswordRules(minLength, maxLength, inputPattern, valuePattern);
                }
            }
        }

        /// <summary>
        /// Asks the user for the flash password through the window; null when there is no window
        /// or the user cancels.
        /// </summary>
        public string AskPassword(object instance)
        {
            IFlasherHandler handler;
            lock (_syncRoot)
            {
                if (!IsOwner(instance))
                {
                    return null;
                }
                handler = _handler;
            }
            return handler == null ? null : handler.AskPassword();
        }

        public bool SetState(object instance, FlashState state)
        {
            lock (_syncRoot)
            {
                if (!IsOwner(instance) || _flashInfo.State == state)
                {
                    return false;
                }
                _flashInfo.State = state;
                if (_handler != null)
                {
                    _handler.SetState(state);
                }
                return true;
            }
        }

        public bool SetError(object instance, int code, string message)
        {
            lock (_syncRoot)
            {
                if (!IsOwner(instance))
                {
                    return false;
                }
                _flashInfo.State = FlashState.OperationFailed;
                if (_handler != null)
                {
                    _handler.SetError((FlashKnownError)code, message);
                }
                return true;
            }
        }

        /// <summary>
        /// Reports how far the flash is; a value outside 0..maximum is refused.
        /// </summary>
        public bool ReportProgress(object instance, int value, int maximum)
        {
            lock (_syncRoot)
            {
                if (!IsOwner(instance) || maximum <= 0 || value < 0 || value > maximum)
                {
                    return false;
                }
                _flashInfo.State = FlashState.Progress;
                if (_handler != null)
                {
                    _handler.ReportProgress(value, maximum);
                }
                return true;
            }
        }

        private bool IsOwner(object instance)
        {
            return _flashInfo != null && _owner != null && ReferenceEquals(_owner, instance)
                && (_handler == null || !_handler.IsClosed);
        }
    }
}
