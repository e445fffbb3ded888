/*
 * Decides whether this process should become the app's running instance, and passes that
 * instance's close and show requests on to subscribers. RunSingleInstance checks the session user,
 * then tries to show an existing app, then installs a first-instance helper whose AskClose and
 * AskShow requests are re-raised with this object as sender. EndSingleInstance stops whichever
 * helper was stored last, so it must follow RunSingleInstance.
 */
using System;
using System.ComponentModel;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Resources.Library;
using DORLATO.DashBoard.Core.EventArguments;
using Utils = DORLATO.DashBoard.Core.Utils;

namespace DORLATO.Dashboard.Library
{
   internal sealed class SingleInstanceManager : ISingleInstanceService
   {
      public SingleInstanceManager()

      {
      }

      EventHandler<ElementEventArgs<string>> runningAnotherSession;

      public event EventHandler<ElementEventArgs<string>> RunningAnotherSession
      {
         add { runningAnotherSession += value; }
         remove { runningAnotherSession -= value; }
      }

      /// <summary>
      /// Holds the factory helper first, then the first-instance helper once RunSingleInstance
      /// installs one.
      /// </summary>
      ISingleInstanceHelper helper;

      ISingleInstanceHelper GetHelper()
      {
         return helper;
      }

      void SetHelper(ISingleInstanceHelper value)
      {
         helper = value;
      }

      public bool RunSingleInstance()
      {
         SetHelper(DORLATO.DashBoard.Core.Factory.Instance.SingleInstance.CreateSingleInstanceHelper());
         var sessionUser = GetHelper().GetSessionUserName();

         // A null or empty session user, or one equal to the current full user name, goes on to
         // the show-or-claim steps.
         if (!string.IsNullOrEmpty(sessionUser) && sessionUser != Utils.FullUserName())
         {
            return OnRunningAnotherSession(sessionUser);
         }

         if (GetHelper().ShowApp())
         {
            return false;
         }

         try
         {
            IFirstAppInstance pair = DORLATO.DashBoard.Core.Factory.Instance.Client.CreateFirstInstanceHelper();
            pair.AskClose += OnHelperAskClose;
            pair.AskShow += OnHelperAskShow;
            // A failed cast here, after the handlers are attached, also lands in the catch below.
            SetHelper((ISingleInstanceHelper)pair);
            return true;
         }
         catch
         {
            // helper is still the factory helper here because SetHelper(pair) was not reached.
            if (GetHelper().ShowApp())
            {
               return false;
            }

            throw new ApplicationException(Messages.SingleInstanceProblem);
         }
      }

      bool OnRunningAnotherSession(string args)
      {
         if (runningAnotherSession != null)
         {
            var eventArgs = new ElementEventArgs<string>(args);
            runningAnotherSession(this, eventArgs);
            // Handlers answer through Handled; with no subscribers the method returns false.
            return eventArgs.Handled;
         }

         return false;
      }

      public void EndSingleInstance()
      {
         GetHelper().Stop();
      }

      CancelEventHandler askClose;

      public event CancelEventHandler AskClose
      {
         add { askClose += value; }
         remove { askClose -= value; }
      }

      CancelEventHandler askShow;

      public event CancelEventHandler AskShow
      {
         add { askShow += value; }
         remove { askShow -= value; }
      }

      void OnHelperAskClose(object sender, CancelEventArgs e)
      {
         if (askClose != null)
         {
            // The same CancelEventArgs is passed on, so a Cancel set by a subscriber is seen by
            // the helper that raised it.
            askClose(this, e);
         }
      }

      void OnHelperAskShow(object sender, CancelEventArgs e)
      {
         if (askShow != null)
         {
            askShow(this, e);
         }
      }
   }
}
