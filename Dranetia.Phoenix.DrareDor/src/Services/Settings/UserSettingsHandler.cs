/*
 * Exposes a device's login credentials as config settings and applies edits to them through the
 * device's config auth resource. GetSettings offers either a password field for the device's
 * current user or, when there is no current user and the resource allows editing users, username
 * and password fields for a new user. Each setting id joins the setting type, a user token and a
 * field name with '|'. SetConfig splits those ids back into a per-user field map, builds at most
 * one new or updated user from it, and sends either a SetUser or a SetPassword request. Both
 * methods do nothing for a device that isn't online.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Serenity.Interfaces;
using Draredor;
using Dranetia.Serenity.Resources;

namespace Dranetia.Phoenix.DrareDor.Services.Settings
{
    /// <summary>
    /// Responsible for providing settings associated with a user.
    /// </summary>
    internal class UserSettingsHandler : ConfigSettingsHandler
    {
        /// <summary>
        /// These field names are the third part of each setting id and the keys looked up in the
        /// per-user map, so GetSettings and SetConfig must use the same values.
        /// </summary>
        private static readonly string USERNAME_CAMERA_FIELD_NAME = "userName";
        private static readonly string PASSWORD_CAMERA_FIELD_NAME = "passWord";

        /// <summary>
        /// Display labels used only for the setting's Name; routing in SetConfig depends on the id,
        /// not on these.
        /// </summary>
        private static readonly string PASSWORD_CLIENT_FIELD_NAME = PhoenixStrings.DeviceSettingsUserPasswordLabel;
        private static readonly string USERNAME_CLIENT_FIELD_NAME = PhoenixStrings.DeviceSettingsUserUserNameLabel;

        // In the config settings: The "new" username won't have the new value set initially until we have the first settings and then set the user.
        private static readonly string NEW_USERNAME = "-newUserName-";

        // Map between userName and another Map of FieldNames to Values.(like {"-newUserName" => {"userName" -> "test", "passWord" -> "password"}})
        // This is needed since the user sends all the settings for user and password per DeviceSettingValue we won't know if we are setting a
        // new user or password for an existing user, at least until we have data from more than one setting.  We will populate once and then use the
        // data to call the correct handler.
        private readonly Dictionary<string, Dictionary<string, string>> _userIdToSettingsMap;


        public UserSettingsHandler(HostInfo hostInfo) : base(hostInfo)
        {
            _userIdToSettingsMap = new Dictionary<string, Dictionary<string, string>>();
        }

        public override async Task<List<DeviceSettingModel>> GetSettings()
        {
            var configSettings = new List<DeviceSettingModel>();
            if (IsOnlineDevice())
            {
                var device = HostInfo.HostDevice;
                var username = device.Username;

                // An unauthenticated device gets an empty list, with no authentication group at
                // all.
                if (!device.Status.Contains(DeviceStatus.Unauthenticated))
                {
                    string authGroupName = PhoenixStrings.DeviceSettingsAuthenticationGroupName;
                    var model = new ConfigSetting
                    {
                        GroupName = authGroupName
                    };
                    // Both flags stay false if the config auth lookup throws or returns null,
                    // which makes the password read-only and hides the new-user fields.
                    bool supportsUserManagement = false;
                    bool supportsPasswordManagement = false;
                    try
                    {
                        ISerConfigAuth configAuth = await HostInfo.GetConfigAuth();
                        if (configAuth != null)
                        {
                            supportsUserManagement = configAuth.HasEditUserLink;
                            supportsPasswordManagement = configAuth.HasEditPasswordLink;
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error("Error getting the config auth resource.", e);
                    }

                    // With an existing username, only a password field keyed by that username is
                    // offered. Confirm is set and the access is read-write only when the resource
                    // has an edit-password link. If there is no username and no user management,
                    // nothing is added.
                    if (username != null)
                    {
                        model.ChildSetting.Add(new ConfigSetting()
                        {
                            Id = GetSettingId(username, PASSWORD_CAMERA_FIELD_NAME),
                            HostId = HostId,
                            Name = PASSWORD_CLIENT_FIELD_NAME,
                            GroupName = authGroupName,
                            Schema = new ConfigSchema()
                            {
                                Type = ConfigSchema.Types.Type.Password,
                                AccessType = GetAccessType(supportsPasswordManagement ? ConfigSchema.Types.AccessType.ReadWrite : ConfigSchema.Types.AccessType.ReadOnly),
                                Confirm = true
                            }
                        });
                        configSettings.Add(GrpcClientService.ToDeviceSettingModel(HostId, model));
                    }
                    else if (supportsUserManagement)
                    {
                        // The new-user pair is keyed with the NEW_USERNAME token, so SetConfig can
                        // tell it apart from a password change for an existing user.
                        model.ChildSetting.Add(new ConfigSetting()
                        {
                            Id = GetSettingId(NEW_USERNAME, USERNAME_CAMERA_FIELD_NAME),
                            HostId = HostId,
                            Name = USERNAME_CLIENT_FIELD_NAME,
                            GroupName = authGroupName,
                            Schema = new ConfigSchema()
                            {
                                AccessType = GetAccessType(ConfigSchema.Types.AccessType.ReadWrite)
                            }
                        });
                        model.ChildSetting.Add(new ConfigSetting()
                        {
                            Id = GetSettingId(NEW_USERNAME, PASSWORD_CAMERA_FIELD_NAME),
                            HostId = HostId,
                            Name = PASSWORD_CLIENT_FIELD_NAME,
                            GroupName = authGroupName,
                            Schema = new ConfigSchema()
                            {
                                Type = ConfigSchema.Types.Type.Password,
                                AccessType = GetAccessType(ConfigSchema.Types.AccessType.ReadWrite)
                            }
                        });
                        configSettings.Add(GrpcClientService.ToDeviceSettingModel(HostId, model));
                    }
                }
            }
            return configSettings;
        }
        /// <summary>
        /// The result starts as a failure, so an offline device returns IsSuccess false with no
        /// Response set.
        /// </summary>
        public override async Task<SetConfigResult> SetConfig(IList<DeviceSettingValueModel> configurations)
        {
            SetConfigResult result = new SetConfigResult() { IsSuccess = false };
            if (IsOnlineDevice())
            {
                // The map must be filled before either user lookup, because both read only from
                // it.
                PopulateUserIdToSettingsMap(configurations);
                string username = HostInfo.HostDevice.Username;
                var newUser = GetNewUserIfPresent();
                var updatedUser = GetUpdatedUserIfPresent(username);

                // Execution continues after the warning. The new user wins because it is checked
                // first below.
                if (newUser != null && updatedUser != null)
                {
                    Log.Warn("Both the new user and updated user are present. This is not supported.");
                }

                try
                {
                    ISerConfigAuth configAuth = await HostInfo.GetConfigAuth();
                    if (newUser != null)
                    {
                        ConfigAuthResponse response = await configAuth.SetUser(new SerNewUser()
                        {
                            Name = newUser.Username,
                            Password = newUser.Password
                        });

                        // The device's own success flag and message are passed back; a failure is
                        // reported as InvalidArgument with the response message.
                        result.IsSuccess = response.IsSuccess;
                        // Check for error
                        if (!result.IsSuccess)
                        {
                            result.Response = SetInvalidResponse(response.Message, SetConfigError.Types.Status.InvalidArgument);
                        }
                    }
                    else if (updatedUser != null)
                    {
                        ConfigAuthResponse response = await configAuth.SetPassword(updatedUser.Password);

                        result.IsSuccess = response.IsSuccess;
                        // Check for error
                        if (!result.IsSuccess)
                        {
                            result.Response = SetInvalidResponse(response.Message, SetConfigError.Types.Status.InvalidArgument);
                        }
                    }
                    else
                    {
                        // Reached when the ids didn't yield a usable user, for example a password
                        // change with an empty password; this is reported as OperationFailed.
                        Log.Warn("Neither the new user nor updated user are present. This is not supported.");
                        result.Response = SetInvalidResponse("Invalid settings passed to user settings handler.", SetConfigError.Types.Status.OperationFailed);
                    }
                }
                catch (Exception e)
                {
                    // Any exception from the config auth calls is logged and returned as
                    // InvalidArgument carrying the exception's message.
                    Log.Error("Error attempting to set user configuration.", e);
                    result.Response = SetInvalidResponse(e.Message, SetConfigError.Types.Status.InvalidArgument);
                }
            }
            return result;
        }


        /// <summary>
        /// For an id built by GetSettingId with token T and field F, splitting on '|' gives three
        /// parts: part 1 is the map key T and part 2 is the field F, with the submitted value
        /// stored under F.
        /// </summary>
        private void PopulateUserIdToSettingsMap(IList<DeviceSettingValueModel> configurations)
        {
            foreach (DeviceSettingValueModel config in configurations)
            {
                var propArray = config.SettingID.Split('|');
                if (propArray.Length == 3)
                {
                    string fieldName = propArray[2];
                    if (_userIdToSettingsMap.ContainsKey(propArray[1]))
                    {
                        _userIdToSettingsMap[propArray[1]].Add(fieldName, GetSettingValue(config));
                    }
                    else
                    {
                        // create a map and add it.
                        Dictionary<string, string> userConfig = new Dictionary<string, string>();
                        userConfig.Add(fieldName, GetSettingValue(config));
                        _userIdToSettingsMap.Add(propArray[1], userConfig);
                    }
                }
                else
                {
                    // Ids that don't split into exactly three parts are logged and skipped, so
                    // they never reach the user lookups.
                    Log.Warn("Invalid user settings: " + config.SettingID);
                }
            }
        }

        /// <summary>
        /// A new user is built only when both the username and password fields arrived under the
        /// NEW_USERNAME token; with only one of them it logs a warning and returns null.
        /// </summary>
        private User GetNewUserIfPresent()
        {
            User newUser = null;
            if (_userIdToSettingsMap.ContainsKey(NEW_USERNAME))
            {
                var userPassMap = _userIdToSettingsMap[NEW_USERNAME];

                if (userPassMap.ContainsKey(PASSWORD_CAMERA_FIELD_NAME) && userPassMap.ContainsKey(USERNAME_CAMERA_FIELD_NAME))
                {
                    newUser = new User()
                    {
                        Username = userPassMap[USERNAME_CAMERA_FIELD_NAME],
                        Password = userPassMap[PASSWORD_CAMERA_FIELD_NAME]
                    };
                }
                else
                {
                    Log.Warn("Invalid settings passed to handler. Cannot set a new user with values.");
                }
            }
            return newUser;
        }

        private User GetUpdatedUserIfPresent(string username)
        {
            User updatedUser = null;
            // The device's current username is matched against map keys with the dictionary's
            // default comparer, so it must equal the token GetSettings put in the id.
            if (username.HasValue() && _userIdToSettingsMap.TryGetValue(username, out var userPassMap))
            {
                if (userPassMap.ContainsKey(PASSWORD_CAMERA_FIELD_NAME))
                {
                    string password = userPassMap[PASSWORD_CAMERA_FIELD_NAME];
                    // A password that fails HasValue yields no updated user. SetConfig then takes
                    // the neither branch unless a new user is present.
                    if (password.HasValue())
                    {
                        updatedUser = new User()
                        {
                            Username = username,
                            Password = password
                        };
                    }
                }
                else
                {
                    Log.Warn("Invalid settings passed to handler. Cannot update existing user with values.");
                }
            }
            return updatedUser;
        }

        private string GetSettingId(string userToken, string cameraFieldName)
        {
            // Produces ids of the form type|token|field. PopulateUserIdToSettingsMap relies on
            // this exact three-part layout when it splits the ids back.
            return $"{SettingType.User}|{userToken}|{cameraFieldName}";
        }

        /// <summary>
        /// Holds one username and password pair, built from the map and then sent to SetUser or
        /// SetPassword.
        /// </summary>
        private class User
        {
            public string Username { get; set; }

            public string Password { get; set; }
        }
    }
}
