using System;
using System.Diagnostics;

namespace VELVIVEX.LOG.Foundation
{
    /// <summary>
    ///     Communications abstract class (a singleton) provides details about distributed communications.
    /// </summary>
    public abstract class Communications : Services
    {
        /// <summary>
        /// -1 marks "not yet read"; the first ProcessID access caches the real id.
        /// </summary>
        private static int ProcessID_ = -1;

        #region Methods
        public abstract void DDInitialize(bool locally, string extraName);

        protected abstract void DestroyMe();

        protected abstract bool PublishObjectImpl(IMBRO obj, string publishType, string objName);

        protected abstract bool UnPublishObjectImpl(string publishType, string objName);

        protected abstract IMBRO ConnectToObjectImpl(string objName);

        protected abstract void CallMOMImpl(string[] args);

        protected abstract void TrimGCImpl();

        protected abstract void TrimWSImpl();
        #endregion

        static Communications()
        {
            // Unlike Brandings, this assigns unconditionally on first use of Communications.
            communicationDomainServices = LoadAssembly("LOG.Foundation.Implementation", ".dll", @"VELVIVEX.LOG.Foundation.Implementation.Communication", true) as Communications;
        }

        /// <summary>
        ///     Returns the Operating System's Process ID.
        /// </summary>
        public static int ProcessID
        {
            get
            {
                // Unsynchronised: two threads may both query the process, but they store the same
                // id.
                if (-1 == ProcessID_)
                {
                    ProcessID_ = Process.GetCurrentProcess().Id;
                }

                return ProcessID_;
            }
        }

        /// <summary>
        ///     Setup for distributed communications.
        /// </summary>
        /// <param name="locally">
        ///     false means acquire a fully qualified (global) domain name.
        ///     true means acquire a locally scoped domain name.
        /// </param>
        /// <param name="extraName">
        ///     additionals details to make the name unique (e.g. "Starter")
        /// </param>
        public static void Initialize(bool locally, string extraName)
        {
            CheckServices(communicationDomainServices);
            (communicationDomainServices as Communications).DDInitialize(locally, extraName);
        }

        /// <summary>
        ///    Publish a C# MarshalByRefObject (MBRO) to allow for remote one.
        /// </summary>
        /// <param name="obj">
        ///     the object to be published.
        /// </param>
        /// <param name="objName">
        ///     represents the object being published.
        /// </param>
        /// <returns>
        ///     true means it was published.
        /// </returns>
        public static bool PublishObject(IMBRO obj, string objName)
        {
            CheckServices(communicationDomainServices);
            // All objects are published under the fixed type "Services"; UnPublishObject must use
            // the same value to match.
            return (communicationDomainServices as Communications).PublishObjectImpl(obj, "Services", objName);
        }

        /// <summary>
        ///     UnPublish a C# MarshalByRefObject (MBRO) that was previouly published.
        /// <summary>
        /// <param name="objName">
        ///     the published object will become unpublished.
        /// <summary>
        /// <returns>
        ///     true means it was unpublished.
        /// </returns>
        public static bool UnPublishObject(string objName)
        {
            CheckServices(communicationDomainServices);
            return (communicationDomainServices as Communications).UnPublishObjectImpl("Services", objName);
        }

        /// <summary>
        ///     Connect to a C# MarshalByRefObject (MBRO) that was previouly published.
        /// <summary>
        /// <param name="objName">
        ///     the name of the object that the proxy is being created for.
        /// </param>
        /// <returns>
        ///     a proxy from the MarshalByRefObject.
        /// </returns>
        public static IMBRO ConnectToObject(string objName)
        {
            CheckServices(communicationDomainServices);
            return (communicationDomainServices as Communications).ConnectToObjectImpl(objName);
        }

        /// <summary>
        ///     Disconnect from the distributed communications object.
        /// </summary>
        public static void Destroy()
        {
            CheckServices(communicationDomainServices);
            (communicationDomainServices as Communications).DestroyMe();
        }

        /// <summary>
        ///     Used to Start or Stop Memory Observation Mode (MOM) via the ACE Command Console.
        /// </summary>
        /// <param name="args">
        ///     {"start"} or {"stop"}.
        /// <param>
        public static void CallMOM(string[] args)
        {
            CheckServices(communicationDomainServices);
            (communicationDomainServices as Communications).CallMOMImpl(args);
        }

        /// <summary>
        ///     Used to clean out garbage memory.
        /// </summary>
        public static void TrimGC()
        {
            CheckServices(communicationDomainServices);
            (communicationDomainServices as Communications).TrimGCImpl();
        }

        /// <summary>
        ///     Used to clean out working set memory via the ACE Command Console.
        /// </summary>
        public static void TrimWS()
        {
            CheckServices(communicationDomainServices);
            (communicationDomainServices as Communications).TrimWSImpl();
        }
    }
}
