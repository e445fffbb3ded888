/*
 * Base for views that display messages: tracks the message being read and a multi-selection, and
 * resolves the SMS store of the current SIM repository.
 */
using System;
using System.Collections.Generic;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Client.BusinessEntities.SmsControlView
{
    public abstract class SmsReaderView : BaseSmsView
    {
        private Sms _smsToRead;
        private IList<Sms> _selectedSmsList;

        /// <summary>
        /// Each derived view decides whether a resend happens immediately.
        /// </summary>
        public abstract Boolean ResendImmediatly { get; }

        public Sms SmsToRead
        {
            get { return _smsToRead; }
            set { SetProperty<Sms>("SmsToRead", ref _smsToRead, value); }
        }

        public IList<Sms> SelectedSmsList
        {
            get { return _selectedSmsList; }
            set { SetProperty<IList<Sms>>("SelectedSmsList", ref _selectedSmsList, value); }
        }

        public SmsStore CurrentStore
        {
            // Returns null when no SimService is set or when no repository is current, so callers
            // must handle the no-store case.
            get
            {
                if (SimService == null)
                    return null;

                if (SimService.SmsStoreService.SimRepositoriesService.Current == null)
                    return null;

                return SimService.SmsStoreService.SimRepositoriesService.Current.SmsStore;
            }
        }
    }
}
