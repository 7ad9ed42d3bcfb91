/*
 * Supplies the middleware service objects and request contexts that AppLogic uses. Online services
 * come from the UI connector, built from the server configuration's URL, token, context and
 * language.
 */
using System;
using System.ServiceModel;
using BLServicesBaseInterfaces;
using BXMWServices;
using Clients;

namespace NorreRio
{
    public class BLServicesFactory
    {
        public static IMWServices GetCurrentService(BLServerConfiguration serverConfig, bool demo)
        {
            if (demo)
            {
                // In demo mode no service is returned, so callers get null.
                return null;
            }
            else
            {
                return GetOnlineService(serverConfig);
            }
        }

        public static IMWServices GetOnlineService(BLServerConfiguration serverConfig)
        {
            // Depends on AppLogic.Me being set. ServerURL must be an absolute URI, or the Uri
            // constructor throws.
            return AppLogic.Me.UIConnector.GetOnlineServerServices(
                new Uri(serverConfig.ServerURL),
                serverConfig.AccessToken,
                serverConfig.ServiceContext,
                serverConfig.ContextUser,
                serverConfig.ContextPassword,
                serverConfig.LanguageISO
                );
        }

        public static BLRequestContext GetRequestContext(BLServerConfiguration serverConfig)
        {
            // Returns a new context on every call.
            return new BLRequestContext();
        }

        public static void Reset()
        {
        }
    }
}
