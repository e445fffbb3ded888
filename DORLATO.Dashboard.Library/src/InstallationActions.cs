/*
 * Produces installation actions lazily as iterators, so each step runs only as the caller
 * enumerates. UpdateEntities records the device's identifier and streams its update actions under
 * SyncLock, then saves. RegisterEntities streams registration actions, then adds the identifier to
 * Path.Element if it was not already listed. InvokeEntityUptateProcessCore passes each action to
 * the caller, applies it through Framework.InvokeUpdateEntity, and gathers the failures into one
 * final error.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DORLATO.DashBoard.Core;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.BusinessEntities.Installation;
using DORLATO.DashBoard.Core.Exceptions;
using DORLATO.Dashboard.Core.BusinessEntities;

internal sealed partial class InstallationActions
{
    internal IEnumerable<InstallationAction> UpdateEntities(CompositeDevice device, object flatSystem, long publicationDateTicks)
    {
        if (device != null && flatSystem != null)
        {
            // The progress message is yielded only when both arguments are non-null; otherwise the
            // sequence is empty.
            yield return new InstallationAction() { Message = Framework.GetLanguageText(Extension.UpdateCompositeDeviceManifest) };

            lock (SyncLock)
            {
                CompositeDeviceIdentifier cdi = new CompositeDeviceIdentifier(device);
                try
                {
                    SourceItems.Add(cdi);
                    foreach (InstallationAction info in _UpdateEntities(device, cdi, flatSystem, publicationDateTicks))
                        yield return info;
                }
                finally
                {
                    // Sorting and saving run in the finally block, so they happen when the inner
                    // actions finish, when one throws, or when the caller disposes the enumerator
                    // early.
                    _SortEntities();
                    _SaveEntities();
                    _SaveCompositeDeviceIdentifiers();
                }
            }
        }
    }
    internal IEnumerable<InstallationAction> RegisterEntities(CompositeDevice device, CompositeDeviceIdentifier identifier, InstallationParameters parameters, bool forceRegister)
    {
        TraceWriter.WriteLine(InstallationTrace.TraceType, CompositeDeviceStringResource.STEP_REGISTER_DENORMALIZE_ENTITIES);

        if (Path.Element == null) Path.Element = new List<CompositeDeviceIdentifier>();

        bool exists = ContainsCompositeDeviceIdentifier(identifier, parameters.IncludePathInEquality);
        // forceRegister makes _RegisterEntities treat the device as unregistered even when its
        // identifier is already stored; e.g. exists true with forceRegister true gives registered
        // false.
        bool registered = !forceRegister && exists;

        foreach (InstallationAction info in _RegisterEntities(device, parameters, registered))
            yield return info;

        // The identifier is stored only after every registration action was enumerated, and an
        // identifier that already exists is not added again.
        if (!exists)
        {
            Path.Element.Add(identifier);
            Path.Save();
        }

        TraceWriter.WriteLine(InstallationTrace.TraceType, CompositeDeviceStringResource.STEP_REGISTER_DENORMALIZE_ENTITIES_FINISH);
    }
    internal IEnumerable<InstallationAction> InvokeEntityUptateProcessCore(IEnumerable<InstallationAction> processCore, bool quietMode, object updateEntity)
    {
        StringBuilder errorBuilder = new StringBuilder();
        Exception error = null;

        foreach (InstallationAction action in processCore)
        {
            if (action.IsOptional && quietMode)
            {
                TraceWriter.WriteLine(InstallationTrace.TraceType, CompositeDeviceStringResource.UNINSTALL_OPTIONAL_COMPONENT + action.Message);
                continue;
            }

            // The action is handed to the caller before it is applied, so the caller can show its
            // message first.
            yield return action;

            try
            {
                // A false result is not fatal: the message is collected and the loop goes on.
                if (!Framework.InvokeUpdateEntity(action, updateEntity))
                    errorBuilder.AppendLine(action.Message);
            }
            catch (Exception ex)
            {
                error = ex;
                TraceWriter.WriteLine(InstallationTrace.TraceType, CompositeDeviceStringResource.ERROR_INSTALL_COMPONENT + action.Message);
                TraceWriter.WriteException(InstallationTrace.TraceType, ex);
            }

            // An exception stops the sequence: InstallationBreakException ends it without a
            // report, and any other exception is reported once as an InstallationException.
            if (error != null)
            {
                if (!(error is InstallationBreakException))
                    yield return new InstallationException(error);
                yield break;
            }
        }

        // The collected failures become one error, headed by the localized
        // unsuccessful-installation text, with one message per line.
        if (errorBuilder.Length > 0)
        {
            errorBuilder.Insert(0, Framework.GetLanguageText(StringResource.INSTALLATION_UNSUCCESSFUL));
            error = new Exception(errorBuilder.ToString());

            yield return new InstallationException(error);
        }
    }
}
