/*
 * Runs a login session: first the local login, then an optional cloud login. After a local success
 * it records the login time and registers itself as LoggedUser in LoginStatusService. If the
 * repository holds a cloud user for the local user, it logs into the cloud on a new thread;
 * otherwise it publishes LOCAL_LOGIN_SUCCEED. Cloud state is held in IsCloudOnline and changed by
 * the login, logout and connection methods, each of which publishes a DomainLoginEvent on the
 * shared EventBus.
 */
using PelriBex.Dependency;
using PelriBex.EventBus;
using NORVAVAN.PdmIR.Domain.Event;
using NORVAVAN.PdmIR.Domain.User.Repository;
using System;
using System.Threading;

namespace NORVAVAN.PdmIR.Domain.User.Entity
{
    public class UserLogin
    {
        private IUserRepository userRepository = DependencyContainer.Current.Resolve<IUserRepository>();

        public LocalUser LocalUser { get; set; }

        public CloudUser CloudUser { get; set; }

        public bool IsCloudOnline { get; private set; }

        public DateTime LoginDateTime { get; private set; }

        /// <summary>
        /// Returns the local result at once. The cloud outcome is reported only as an event from
        /// the thread started by SyncLoginCloud.
        /// </summary>
        public Result Login()
        {
            var localResult = LocalUser.Login();
            if(localResult.IsSuccess)
            {
                var cloudUser = userRepository.GetCloudUser(LocalUser);
                LoginDateTime = DateTime.Now;
                LoginStatusService.GetInstance().LoggedUser = this;
                if(cloudUser != null)
                {
                    SyncLoginCloud(cloudUser);
                }
                else
                {
                    var localEvent = new DomainLoginEvent(DomainLoginEventType.LOCAL_LOGIN_SUCCEED)
                    {
                        Message = localResult.Message
                    };
                    EventBus.Current.Publish(localEvent);
                }
            }
            return localResult;
        }

        private void SyncLoginCloud(CloudUser cloudUser)
        {
            // The thread is a foreground thread, since IsBackground stays false, and it publishes
            // from itself. On success LoginCloud has already published CLOUD_LOGIN_SUCCEED, so
            // this publish follows that one.
            var thread = new Thread(() => {

                var cloudResult = LoginCloud(cloudUser);
                if(cloudResult.IsSuccess)
                {
                    var loginEvent = new DomainLoginEvent(DomainLoginEventType.CLOUD_LOGIN_SUCCEED);
                    EventBus.Current.Publish(loginEvent);
                }
                else
                {
                    var loginEvent = new DomainLoginEvent(DomainLoginEventType.CLOUD_LOGIN_FAILED)
                    {
                        Message = cloudResult.Message
                    };
                    EventBus.Current.Publish(loginEvent);
                }
            });
            thread.Start();
        }

        public Result Logout()
        {
            return null;
        }

        /// <summary>
        /// IsCloudOnline follows the cloud result. Only on success is the local user code copied
        /// onto the cloud user and the cloud user saved. Exceptions become a failed Result whose
        /// Message is the exception text and whose Code is 0.
        /// </summary>
        public Result LoginCloud(CloudUser cloudUser)
        {
            try
            {
                var result = cloudUser.Login();
                IsCloudOnline = result.IsSuccess;
                if(result.IsSuccess)
                {
                    cloudUser.LocalUserCode = LocalUser.UserCode;
                    CloudUser = cloudUser;
                    userRepository.Save(CloudUser);
                    LoginStatusService.GetInstance().LoggedUser = this;

                    var loginEvent = new DomainLoginEvent(DomainLoginEventType.CLOUD_LOGIN_SUCCEED);
                    EventBus.Current.Publish(loginEvent);
                }
                return result;
            }
            catch(Exception e)
            {
                return new Result(false)
                {
                    Message = e.ToString()
                };
            }
        }

        /// <summary>
        /// Returns null when the session is not online or the cloud logout fails. On success it
        /// clears the flag, publishes CLOUD_LGOUT and returns the result of deleting the stored
        /// cloud user for LocalUser.
        /// </summary>
        public Result LogoutCloud()
        {
            if (IsCloudOnline)
            {
                if (CloudUser.Logout().IsSuccess)
                {
                    LoginStatusService.GetInstance().LoggedUser = this;
                    IsCloudOnline = false;
                    var loginEvent = new DomainLoginEvent(DomainLoginEventType.CLOUD_LGOUT);
                    EventBus.Current.Publish(loginEvent);
                    return userRepository.DeleteCloudUser(LocalUser);
                }
            }
            return null;
        }

        /// <summary>
        /// Marks the session offline and publishes CLOUD_LGOUT, without calling the cloud API or
        /// deleting the stored cloud user.
        /// </summary>
        public Result LogoutCloudByDisconnection()
        {
            if (IsCloudOnline)
            {
                LoginStatusService.GetInstance().LoggedUser = this;
                IsCloudOnline = false;
                var loginEvent = new DomainLoginEvent(DomainLoginEventType.CLOUD_LGOUT);
                EventBus.Current.Publish(loginEvent);

                return Result.SuccessResult();
            }
            return null;
        }

        /// <summary>
        /// Marks the session online and publishes CLOUD_LOGIN_SUCCEED without contacting the cloud.
        /// </summary>
        public Result LogoutCloudByConnection()
        {
            LoginStatusService.GetInstance().LoggedUser = this;
            IsCloudOnline = true;
            var loginEvent = new DomainLoginEvent(DomainLoginEventType.CLOUD_LOGIN_SUCCEED);
            EventBus.Current.Publish(loginEvent);

            return Result.SuccessResult();
        }

        /// <summary>
        /// Checks only the local credentials: it records no login time, makes no LoginStatusService
        /// registration and publishes no event.
        /// </summary>
        public Result LoginApp()
        {
            var localResult = LocalUser.Login();
            if(localResult.IsSuccess)
            {
                return localResult;
            }
            return localResult;
        }

    }
}
