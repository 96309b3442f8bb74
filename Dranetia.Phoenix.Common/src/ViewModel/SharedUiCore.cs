using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Timers;
using System.Windows.Controls;


namespace Dranetia.Phoenix.Common.ViewModel {
    
    
    /// <summary>
    /// SeObservableObject
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public class SeObservableObject : System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.INotifyDataErrorInfo {
        
        /// <summary>
        /// Created lazily by the Errors property. Each key holds the messages of one property that
        /// failed its last validation.
        /// </summary>
        private System.Collections.Generic.IDictionary<string, System.Collections.Generic.IList<string>> _errors;

        /// <summary>
        /// PropertyChanged Event
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets the object's property changed handler.
        /// </summary>
        protected System.ComponentModel.PropertyChangedEventHandler PropertyChangedHandler
        {
            get
            {
                return PropertyChanged;
            }
        }

        /// <summary>
        /// Warns the developer if this object does not have a public property with
        /// the specified name. This method does not exist in a Release build.
        /// </summary>
        [System.Diagnostics.ConditionalAttribute("DEBUG")]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real, 
            // public, instance property on this object.
            Type type = this.GetType();

            // An empty or null name is let through, because WPF treats it as "all properties
            // changed".
            if (!String.IsNullOrEmpty(propertyName) && type.GetProperty(propertyName) == null)
            {
                throw new ArgumentException("Property not found", propertyName);
            }
        }

        /// <summary>
        /// Raises this object's PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">
        /// The property that has a new value.
        /// </param>
        protected virtual void RaisePropertyChanged(string propertyName)
        {
            // The delegate is copied to a local so an unsubscribe between the null check and the
            // call cannot leave a null invocation.
            System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Raises this object's PropertyChanged event.
        /// </summary>
        /// <typeparam name = "T">
        /// The type of the property that has a new value mainly to avoid the magic string for the property name.
        /// </typeparam>
        /// <param name = "propertyExpression">
        /// The expression identifying the property that has a new value.
        /// </param>
        protected virtual void RaisePropertyChanged<T>(System.Linq.Expressions.Expression<System.Func<T>> propertyExpression)
        {
            if (propertyExpression == null)
            {
                return;
            }

            System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                // The expression body must be a plain member access such as () => Name. Any other
                // shape leaves memberExpression null, and the next line dereferences it.
                System.Linq.Expressions.MemberExpression memberExpression = propertyExpression.Body as System.Linq.Expressions.MemberExpression;
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(memberExpression.Member.Name));
            }
        }

        /// <summary>
        /// Sets the property.
        /// </summary>
        /// <typeparam name="T">The property type</typeparam>
        /// <param name="field">The field to update.</param>
        /// <param name="newValue">The new value.</param>
        /// <param name="propertyName">Name of the property.</param>
        protected bool Set<T>(ref T field, T newValue, [System.Runtime.CompilerServices.CallerMemberName()] string propertyName = "")
        {
            // When the value is unchanged by the default equality for T, the field is not written
            // and no event is raised. This prevents binding feedback loops.
            if (EqualityComparer<T>.Default.Equals(field, newValue))
            {
                return false;
            }
            field = newValue;
            // The name comes from CallerMemberName, so calling this from a property setter needs
            // no name argument.
            RaisePropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Sets the property.
        /// </summary>
        /// <typeparam name="T">The field type.</typeparam>
        /// <param name="propertyExpression">The property expression from which to get the property name.</param>
        /// <param name="field">The field.</param>
        /// <param name="newValue">The new value.</param>
        protected bool Set<T>(System.Linq.Expressions.Expression<System.Func<T>> propertyExpression, ref T field, T newValue)
        {
            if (EqualityComparer<T>.Default.Equals(field, newValue))
            {
                return false;
            }
            field = newValue;
            RaisePropertyChanged(propertyExpression);
            return true;
        }

        /// <summary>
        /// Sets the property.
        /// </summary>
        /// <typeparam name="T">The field type.</typeparam>
        /// <param name="propertyName">The property name.</param>
        /// <param name="field">The field.</param>
        /// <param name="newValue">The new value.</param>
        protected bool Set<T>(string propertyName, ref T field, T newValue)
        {
            if (EqualityComparer<T>.Default.Equals(field, newValue))
            {
                return false;
            }
            field = newValue;
            RaisePropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Occurs when the validation errors have changed for a property or for the entire object.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// Gets the errors dictionary
        /// </summary>
        private System.Collections.Generic.IDictionary<string, System.Collections.Generic.IList<string>> Errors
        {
            get
            {
                if (_errors == null)
                {
                    _errors = new Dictionary<string, IList<string>>();
                }
                return _errors;
            }
        }

        /// <summary>
        /// Gets the validation errors for a specified property or for the entire 
        /// object.
        /// </summary>
        /// <param name="propertyName"> The name of the property to retrieve validation 
        /// errors for; or <see cref="F:System.String.Empty" />, to retrieve entity-level errors. </param>
        /// <returns>
        /// The validation errors for the property or entity.
        /// </returns>
        public System.Collections.IEnumerable GetErrors(string propertyName)
        {
            // The iterator is deferred, so the dictionary is read when the caller enumerates, not
            // when GetErrors is called. A property with no entry yields an empty sequence.
            if (Errors.ContainsKey(propertyName))
            {
                IList<string> errorsList = Errors[propertyName];
                foreach (string error in errorsList)
                {
                    yield return error;
                }
            }
        }

        /// <summary>
        /// Gets a value that indicates whether the entity has validation errors.
        /// </summary>
        /// <returns>
        /// true if the entity currently has validation errors; otherwise, false.
        /// </returns>
        public bool HasErrors
        {
            get
            {
                // Only failing properties get an entry, because passing ones are removed, so any
                // key means at least one error.
                return Errors.Count > 0;
            }
        }

        /// <summary>
        /// This method handles raising error notifications for properties with validation errors.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void NotifyErrorsChanged(string propertyName)
        {
            if (ErrorsChanged != null)
            {
                ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Validates a property
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="value">The value.</param>
        protected void ValidateProperty(string propertyName, object value)
        {
            SeObservableObject viewModel = this;
            ICollection<System.ComponentModel.DataAnnotations.ValidationResult> validationResults = new List<System.ComponentModel.DataAnnotations.ValidationResult>();
            // The value is passed separately from the instance, so a candidate value can be
            // checked against the property's attributes before it is assigned. MemberName selects
            // which property's ValidationAttributes apply.
            if (System.ComponentModel.DataAnnotations.Validator.TryValidateProperty(value, new System.ComponentModel.DataAnnotations.ValidationContext(viewModel, null, null)
            {
                MemberName = propertyName 
            }, validationResults))
            {
                RemoveErrorsForProperty(propertyName);
            }
            else
            {
                // Replaces the property's previous messages rather than appending to them.
                AddErrorsForProperty(propertyName, validationResults);
            }
            // Raised on both pass and fail, so bound controls also clear their error display when
            // a property becomes valid.
            NotifyErrorsChanged(propertyName);
        }

        /// <summary>
        /// Validates a property
        /// </summary>
        /// <typeparam name = "T">
        /// The type of the property
        /// </typeparam>
        /// <param name = "propertyExpression">
        /// The property expression.
        /// </param>
        /// <param name = "value">The value.</param>
        protected virtual void ValidateProperty<T>(System.Linq.Expressions.Expression<Func<T>> propertyExpression, object value)
        {
            if (propertyExpression == null)
            {
                return;
            }

            System.Linq.Expressions.MemberExpression memberExpression = propertyExpression.Body as System.Linq.Expressions.MemberExpression;
            string propertyName = memberExpression.Member.Name;
            ValidateProperty(propertyName, value);
        }

        /// <summary>
        /// Add error messages to specified property
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="validationResults">The validation results.</param>
        private void AddErrorsForProperty(string propertyName, IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> validationResults)
        {
            // The old entry is removed first, because Dictionary.Add throws on a duplicate key.
            RemoveErrorsForProperty(propertyName);
            // The messages are copied into a list at this point, so later changes to
            // validationResults do not affect the stored errors.
            Errors.Add(propertyName, validationResults.Select(vr => vr.ErrorMessage).ToList());
        }

        /// <summary>
        /// Removes errors from specified property and notifies all about it
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void RemoveErrorsForProperty(string propertyName)
        {
            if (Errors.ContainsKey(propertyName))
            {
                Errors.Remove(propertyName);
            }
        }

        /// <summary>
        /// Validates the current instance of <see cref="T:Dranetia.Phoenix.Common.ViewModel.SeObservableObject" /> using a validation context and a collection to hold failed validations.
        /// </summary>
        /// <returns>
        /// true if the object validates; otherwise, false.
        /// </returns>
        public virtual bool ValidateObject()
        {
            SeObservableObject viewModel = this;
            // All errors are cleared before revalidating, so properties without validation
            // attributes can never keep stale entries after this call.
            Errors.Clear();
            foreach (System.Reflection.PropertyInfo pInfo in viewModel.GetType().GetProperties())
            {
                // Only properties carrying a ValidationAttribute, including inherited ones, are
                // validated. Other public properties are skipped.
                if (pInfo.GetCustomAttributes(typeof(System.ComponentModel.DataAnnotations.ValidationAttribute), true).Any())
                {
                    // The current property value is read through reflection and validated as if it
                    // were newly set, so each checked property raises ErrorsChanged once.
                    object value = pInfo.GetValue(viewModel, null);
                    ValidateProperty(pInfo.Name, value);
                }
            }
            return !HasErrors;
        }

        /// <summary>
        /// Notification that property has changed
        /// </summary>
        /// <param name="propertyName">The optional property name. If none is provided the name of the calling property is used.</param>
        protected void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName()] string propertyName = "")
        {
            // Unlike RaisePropertyChanged, an empty name is rejected here, so this cannot be used
            // to signal "all properties changed".
            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentNullException("propertyName cannot be null or empty.");
            }

            RaisePropertyChanged(propertyName);
        }

        /// <summary>Validates the property again when it holds errors, so that they clear once the value is mended (029's models call it).</summary>
        protected void RevalidateProperty(object value, [System.Runtime.CompilerServices.CallerMemberName()] string propertyName = "")
        {
            if (Errors.ContainsKey(propertyName))
            {
                ValidateProperty(propertyName, value);
            }
        }
    }
}

namespace Dranetia.Phoenix.Common.Threading {
    
    
    /// <summary>
    /// An action delayer used to delay method invocation.
    /// </summary>
    public class ActionDelayer : IActionDelayer {
        
        private System.Action _action;
        
        private System.Timers.Timer _delayTimer;
        
        private readonly TimeSpan _delay;
        
        private readonly string _id;
        
        private readonly bool _throttleMode;
        
        private readonly bool _dispatchOnUiThread;
        
        private readonly object _actionLock = new object();

        /// <summary>
        /// Initializes a new instance of the ActionDelayer class.
        /// </summary>
        /// <param name="delay">The delay.</param>
        public ActionDelayer(System.TimeSpan delay, bool throttleMode = false, bool dispatchOnUiThread = true)
        {
            _id = Guid.NewGuid().ToString();
            _delay = delay;
            _throttleMode = throttleMode;
            _dispatchOnUiThread = dispatchOnUiThread;
        }

        public void Execute(System.Action action)
        {
            // Without throttle mode, each call stops a running timer, so the Start below restarts
            // the full delay (a debounce). In throttle mode a running timer is left alone, so the
            // first call's deadline stands and only the stored action is replaced. For example,
            // with a 300 ms delay and calls at 0, 100 and 200 ms: debounce fires once at about 500
            // ms, and throttle fires once at about 300 ms. Both run the action passed at 200 ms.
            if (!_throttleMode && (_delayTimer != null))
            {
                _delayTimer.Stop();
            }
            // The lock guards both _action and the timer reference, because the Elapsed handler
            // runs on a thread-pool thread and swaps both.
            lock (_actionLock)
            {
                _action = action;
                // Passing null cancels any pending invocation and disposes the timer, so the next
                // non-null call builds a new one.
                if (_action == null)
                {
                    if (_delayTimer != null)
                    {
                        ClearDelayTimer();
                    }
                }
                else
                {
                    if (_delayTimer == null)
                    {
                        CreateDelayTimer();
                    }
                    // The Enabled check keeps a running throttle timer from being restarted. In
                    // debounce mode the Stop above has already cleared Enabled, so this always
                    // restarts it.
                    if (!_delayTimer.Enabled)
                    {
                        _delayTimer.Start();
                    }
                }
            }
        }

        private void CreateDelayTimer()
        {
            // Disposes any previous timer first, so only one Elapsed subscription can exist at a
            // time.
            ClearDelayTimer();
            // Interval is in milliseconds. TimeSpan.FromSeconds(0.5) gives 500.
            _delayTimer = new Timer(_delay.TotalMilliseconds);
            _delayTimer.Elapsed += new ElapsedEventHandler(DelayTimer_Elapsed);
            // AutoReset is false, so each timer fires once. Repeated invocations need a new
            // Execute call.
            _delayTimer.AutoReset = false;
        }

        private void ClearDelayTimer()
        {
            if (_delayTimer != null)
            {
                _delayTimer.Stop();
                _delayTimer.Dispose();
                _delayTimer = null;
            }
        }

        private void ClearAction()
        {
            lock (_actionLock)
            {
                _action = null;
            }
        }

        /// <summary>
        /// Runs on a System.Timers thread-pool thread, not the UI thread.
        /// </summary>
        private void DelayTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            System.Action actionToInvoke = null;
            lock (_actionLock)
            {
                // The spent timer is disposed and nulled inside the lock, so an Execute racing
                // with this handler either sees the old action being taken or creates a fresh
                // timer.
                ClearDelayTimer();
                if (_action != null)
                {
                    actionToInvoke = _action;
                    // ClearAction takes the same lock again. Monitor locks are re-entrant on the
                    // same thread, so this does not block.
                    ClearAction();
                }
            }

            // The action is invoked after the lock is released, so a slow action does not block
            // Execute callers, and the action may call Execute again to schedule more work.
            if (actionToInvoke != null)
            {
                if (_dispatchOnUiThread)
                {
                    DispatchOnUiThread(actionToInvoke);
                }
                else
                {
                    actionToInvoke.Invoke();
                }
            }
        }

        // A method of its own, so that the timer's handler runs where WPF can't be loaded (Mono) when no UI dispatch is asked.
        private static void DispatchOnUiThread(System.Action actionToInvoke)
        {
                    // When UI dispatch is requested but no WPF Application exists, the action is
                    // dropped without being run.
                    if ((System.Windows.Application.Current != null))
                    {
                        Common.Threading.DispatchHelper.DispatchIfNeeded(System.Windows.Application.Current, () =>
                        {
                            actionToInvoke.Invoke();
                        });
                    }
        }

        /// <summary>
        /// Stops this delayer if needed.
        /// </summary>
        public void Stop()
        {
            // The timer is stopped before the action is cleared, so after Stop returns no new
            // Elapsed is scheduled. An Elapsed already in flight may still have taken the action.
            ClearDelayTimer();
            ClearAction();
        }

        /// <summary>
        /// Stops this delayer and dispose of any unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Stop();
        }
    }
}

namespace Dranetia.Phoenix.UI.Core {
    
    
    /// <summary>
    /// GroupStyleHelper
    /// </summary>
    public class GroupStyleHelper {
        
        /// <summary>
        /// GroupStyle Dependency Property
        /// </summary>
        public static readonly System.Windows.DependencyProperty GroupStyleProperty = System.Windows.DependencyProperty.RegisterAttached("GroupStyle", typeof(ICollection<GroupStyle>), typeof(GroupStyleHelper), new System.Windows.PropertyMetadata(null, OnGroupStyleChanged));

        /// <summary>
        /// Gets the GroupStyle property.  This dependency property indicates the style of the group.
        /// </summary>
        public static ICollection<GroupStyle> GetGroupStyle(System.Windows.Controls.ItemsControl obj)
        {
            return ((ICollection<GroupStyle>)(obj.GetValue(GroupStyleProperty)));
        }

        /// <summary>
        /// Sets the GroupStyle property.  This dependency property indicates the style of the group.
        /// </summary>
        public static void SetGroupStyle(System.Windows.Controls.ItemsControl obj, ICollection<GroupStyle> value)
        {
            obj.SetValue(GroupStyleProperty, value);
        }
        
        private static void OnGroupStyleChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // Ignored on anything that is not an ItemsControl, because the attached property has
            // no effect there.
            System.Windows.Controls.ItemsControl itemsControl = d as System.Windows.Controls.ItemsControl;
            if ((itemsControl == null))
            {
                return;
            }
            // Runs only when the property value itself changes. Items added to the same collection
            // later are not applied.
            RefreshGroupStyle(itemsControl, GetGroupStyle(itemsControl));
        }

        private static void RefreshGroupStyle(System.Windows.Controls.ItemsControl itemsControl, IEnumerable<GroupStyle> groupStyles)
        {
            // Cleared first, so assigning a new collection replaces the earlier styles instead of
            // adding to them. A null collection just clears.
            itemsControl.GroupStyle.Clear();
            if (groupStyles == null)
            {
                return;
            }
            foreach (GroupStyle style in groupStyles)
            {
                itemsControl.GroupStyle.Add(style);
            }
        }
    }
}

namespace Dranetia.Phoenix.UI.Core {
    
    
    /// <summary>
    /// A collection of GroupStyles
    /// </summary>
    public class GroupStyleCollection : System.Collections.ObjectModel.Collection<GroupStyle> {
    }
}

namespace Dranetia.Phoenix.UI.Core {
    
    
    /// <summary>
    /// Helper is a static collection of methods used to easily perform tasks necessary across the
    /// application.
    /// </summary>
    public static class Helper {
        
        /// <summary>
        /// Returns an observable collection based on an enum that can be used in a combo
        /// box's itemSource.
        /// </summary>
        /// <typeparam name="T">The type of enum to build a collection for.</typeparam>
        /// <returns>A collection of the passed in type of Enum.</returns>
        public static System.Collections.ObjectModel.ObservableCollection<T> GetEnumTypeObservableCollection<T>()
        {
            System.Collections.ObjectModel.ObservableCollection<T> collection = new System.Collections.ObjectModel.ObservableCollection<T>();
            // An enum's named members are public static fields typed as the enum itself. The
            // instance field that holds the underlying number has the integral type, so this
            // filter excludes it. The order follows field declaration.
            foreach (System.Reflection.FieldInfo info in typeof(T).GetFields())
            {
                if ((info.FieldType == typeof(T)))
                {
                    // The argument to GetValue is ignored for static fields.
                    collection.Add(((T)(info.GetValue(info))));
                }
            }
            return collection;
        }

        /// <summary>
        /// Returns an enum value from a string based on the passed in type.
        /// </summary>
        /// <param name="conversionType">The type of enum.</param>
        /// <param name="value">The string value to convert.</param>
        /// <returns>The enum value as an object.</returns>
        public static object GetEnumValue(System.Type conversionType, string value)
        {
            try
            {
                // Enum.Parse is case-sensitive here, and it also accepts numeric strings and
                // comma-separated flag names.
                return Enum.Parse(conversionType, value);
            }
            catch
            {
                // Any failure, including a null value or an unknown name, is rethrown as a plain
                // Exception carrying the value and the type, and the original exception is
                // dropped.
                throw new System.Exception(string.Format("COULD_NOT_CONVERT_TYPE {0} {1}", value, conversionType.ToString()));
            }
        }

        /// <summary>
        /// Gets an enum value from a string based on the passed in type.
        /// </summary>
        /// <typeparam name="T">The type of enum.</typeparam>
        /// <param name="value">The string value to convert.</param>
        /// <returns>The value as a T type.</returns>
        public static T GetEnumValue<T>(string value)
        {
            return ((T)(GetEnumValue(typeof(T), value)));
        }

        /// <summary>
        /// Converts an object to a new specific type.  The extension method throws
        /// an exception if the conversion fails.
        /// </summary>
        /// <typeparam name="T">The target type to convert the object to.</typeparam>
        /// <param name="value">The object to convert.</param>
        /// <param name="culture">Contains information about the target culture.</param>
        /// <returns>The object as a new target type.</returns>
        public static T GetConvertedValueForCulture<T>(object value, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Generic types are checked first. Only their first generic argument is tested, so
                // a Nullable<Guid> is parsed from its string form.
                if (typeof(T).IsGenericType)
                {
                    if ((typeof(T).GetGenericArguments()[0] == typeof(Guid))
                                || (typeof(T) == typeof(Guid)))
                    {
                        // Goes through object because a Guid cannot be cast directly to an open T.
                        return ((T)((object)new System.Guid(value.ToString())));
                    }
                    else if ((value == null) || (value == System.DBNull.Value))
                    {
                        // For other generic targets, null or DBNull gives default(T), which is
                        // null for a Nullable.
                        return default(T);
                    }
                    return GetConvertedCultureValue<T>(value, culture);
                }
                else if ((typeof(T).BaseType == typeof(Enum)))
                {
                    // Matches enum types only, because their BaseType is exactly System.Enum.
                    // Parsing uses the value's string form.
                    return GetEnumValue<T>(value.ToString());
                }
                else if ((typeof(T) == typeof(bool)))
                {
                    // The boolean conversion never fails. Only "yes" and "true" (any case) and "1"
                    // give true. Anything else, including null, "no", "0" or "2", gives false.
                    object newValue = false;
                    if (value!= null)
                    {
                        if (value.ToString().ToLowerInvariant().Equals("yes")
                                    || value.ToString().ToLowerInvariant().Equals(bool.TrueString.ToLowerInvariant())
                                    || value.ToString().Equals("1"))
                        {
                            newValue = true;
                        }
                    }
                    return ((T)(newValue));
                }
                else
                {
                    return GetConvertedCultureValue<T>(value, culture);
                }
            }
            catch (System.Exception ex)
            {
                // Every failure is wrapped with the value, target type and inner message, so
                // callers see one exception type.
                throw new System.Exception(string.Format("COULD_NOT_CONVERT_TYPE {0} {1} {2}", value, typeof(T).ToString(), ex.Message));
            }
        }

        /// <summary>
        /// Converts an object to a new specific type.  This extension method will return the
        /// passed in default value if the conversion fails for any reason.
        /// </summary>
        /// <typeparam name="T">The target type.</typeparam>
        /// <param name="value">The object to convert.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="culture">Contains information about the target culture.</param>
        /// <returns>The new value as a T type.</returns>
        public static T GetConvertedValue<T>(object value, T defaultValue, System.Globalization.CultureInfo culture)
        {
            try
            {
                // A null value, or one whose string form is empty, returns the supplied default
                // before any conversion is tried. For example, GetConvertedValue("", 7) returns 7.
                if (((value == null) || (value.ToString() == string.Empty)))
                {
                    return defaultValue;
                }
                return GetConvertedValueForCulture<T>(value, culture);
            }
            catch
            {
                // Any conversion error is swallowed and the default is returned instead.
                return defaultValue;
            }
        }

        /// <summary>
        /// Converts an object to a new specific type.  This extension method will return the
        /// passed in default value if the conversion fails for any reason.
        /// </summary>
        /// <typeparam name="T">The target type.</typeparam>
        /// <param name="value">The object to convert.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>The new value as a T type. If the conversion can't happen, the default 
        /// value is returned.</returns>
        public static T GetConvertedValue<T>(object value, T defaultValue)
        {
            // Uses the UI culture, not CurrentCulture, so number and date parsing follows the
            // display language.
            return GetConvertedValue<T>(value, defaultValue, System.Globalization.CultureInfo.CurrentUICulture);
        }

        /// <summary>
        /// Converts an object to a new specific type.  The extension method throws
        /// an exception if the conversion fails.
        /// </summary>
        /// <typeparam name="T">The new target type.</typeparam>
        /// <param name="value">The object to convert.</param>
        /// <returns>The converted value as T type.</returns>
        public static T GetConvertedValue<T>(object value)
        {
            // This overload throws on failure, unlike the one that takes a default.
            return GetConvertedValueForCulture<T>(value, System.Globalization.CultureInfo.CurrentUICulture);
        }

        /// <summary>
        /// Helper method to convert the value to the correct type.
        /// </summary>
        /// <typeparam name="T"> The source type.</typeparam>
        /// <param name="value">The value to convert.</param>
        /// <param name="culture">The culture the value is to be converted to.</param>
        /// <returns>A converted value of type T.</returns>
        private static T GetConvertedCultureValue<T>(object value, System.Globalization.CultureInfo culture)
        {
            if ((culture == null))
            {
                throw new System.ArgumentNullException("culture");
            }
            System.Type conversionType = typeof(T);
            // Nullable<X> targets convert to X, because Convert.ChangeType cannot target a
            // Nullable. For example, "5" to int? becomes ChangeType("5", int), and the boxed 5
            // then unboxes to int?.
            if ((conversionType.IsGenericType && conversionType.GetGenericTypeDefinition().Equals(typeof(System.Nullable<>))))
            {
                if ((value == null))
                {
                    return default(T);
                }
                System.ComponentModel.NullableConverter converter = new System.ComponentModel.NullableConverter(conversionType);
                conversionType = converter.UnderlyingType;
            }
            // A value that is not IConvertible is cast as is, so it must already be a T. Otherwise
            // the cast throws InvalidCastException.
            if ((value is IConvertible))
            {
                value = Convert.ChangeType(value, conversionType, culture);
            }
            return ((T)(value));
        }

        /// <summary>
        /// Compares the public instance properties of two objects
        /// </summary>
        /// <typeparam name="T">The type of the object</typeparam>
        /// <param name="self">The object it self</param>
        /// <param name="to">The object it is being compared against</param>
        /// <param name="ignore">ParamArray of string values of property names you
        /// do not want to include in the comparison.
        /// </param>
        /// <returns>True/False</returns>
        public static bool PublicInstancePropertiesEqual<T>(this T self, T to, params string[] ignore)
            where T : ICloneable
        {
            // Property values are compared only when both objects are present. Otherwise the
            // result is reference equality, so two nulls are equal and one null is not.
            if (((self != null) && (to != null)))
            {
                System.Type type = typeof(T);
                System.Collections.Generic.List<string> ignoreList = new List<string>(ignore);
                // Names in ignore are matched exactly and case-sensitively. The result is true
                // when no remaining public instance property differs.
                return !(from pi in type.GetProperties(System.Reflection.BindingFlags.Public 
                                | System.Reflection.BindingFlags.Instance)
                         where !ignoreList.Contains(pi.Name)
                         let selfValue = type.GetProperty(pi.Name).GetValue(self, null)
                         let toValue = type.GetProperty(pi.Name).GetValue(to, null)
                         where selfValue != toValue 
                                && (selfValue == null || !selfValue.Equals(toValue))
                         select selfValue).Any();
            }
            return ((object)self == (object)to);
        }
    }
}

// The VisualHelper that 029 holds (Extensions/VisualHelper.cs) is the one built.
#if OTHER_VERSION
namespace Dranetia.Phoenix.UI.Core {
    
    
    /// <summary>
    /// VisualHelper
    /// </summary>
    public static class VisualHelper {
        
        /// <summary>
        /// Finds a parent of a given item on the visual tree.
        /// 
        /// </summary>
        /// <typeparam name="T">
        /// The type of the queried item
        /// </typeparam>
        /// <param name="child">
        /// A direct or indirect child of the
        /// queried item.
        /// </param>
        /// <returns>
        /// The first parent item that matches the submitted type parameter.
        /// If not matching item can be found, a null reference is being returned.
        /// </returns>
        public static T FindVisualParent<T>(this System.Windows.DependencyObject child)
            where T : System.Windows.DependencyObject
        {
            if ((child == null))
            {
                return default(T);
            }
            else if ((!(child is System.Windows.Media.Visual) 
                        && !(child is System.Windows.Media.Media3D.Visual3D)))
            {
                return default(T);
            }
            System.Windows.DependencyObject parentObject = null;
            try
            {
                parentObject = System.Windows.Media.VisualTreeHelper.GetParent(child);
            }
            catch (System.Exception ex)
            {
                // A failing parent lookup is logged at debug level and then treated as the top of
                // the tree.
                Common.Logging.Log.DebugException(ex);
            }
            if ((parentObject == null))
            {
                return default(T);
            }
            // check if the parent matches the type we're looking for
            T parent = (parentObject as T);
            if ((parent != null))
            {
                return parent;
            }
            else
            {
                // use recursion to proceed with next level
                return FindVisualParent<T>(parentObject);
            }
        }
        
        /// <summary>
        /// Finds the children of a given item in the visual tree.
        /// </summary>
        /// <typeparam name="T">The type of the queried children.</typeparam>
        /// <param name="depObj">The visual parent element to search in.</param>
        /// <returns>Children of type T</returns>
        public static System.Collections.Generic.IEnumerable<T> FindVisualChildren<T>(this System.Windows.DependencyObject depObj)
            where T : System.Windows.DependencyObject
        {
            if ((depObj != null))
            {
                // The traversal is depth-first pre-order and lazy, so stopping enumeration early
                // stops the tree walk. A matching child's own descendants are still searched.
                for (int i = 0; (i 
                            <= (System.Windows.Media.VisualTreeHelper.GetChildrenCount(depObj) - 1)); i = (i + 1))
                {
                    System.Windows.DependencyObject child = System.Windows.Media.VisualTreeHelper.GetChild(depObj, i);
                    if (((child != null) 
                                && (child is T)))
                    {
                        yield return ((T)(child));
                    }
                    foreach (T childOfChild in FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }

            }
        }
        
        /// <summary>
        /// VisualHelper.FindAncestor
        /// </summary>
        public static T FindAncestor<T>(this System.Windows.DependencyObject current, System.Func<System.Windows.DependencyObject, bool> stopAt, System.Func<T, bool> predicate)
            where T : System.Windows.DependencyObject
        {
            // The do-while tests the starting object itself before walking up, so current may be
            // returned.
            do
            {
                if ((current is T))
                {
                    if (((predicate == null) 
                                || predicate(((T)(current)))))
                    {
                        return ((T)(current));
                    }
                }
                current = System.Windows.Media.VisualTreeHelper.GetParent(current);
            }
            // The walk stops at the first ancestor for which stopAt returns true. That node is
            // still tested below, so the bound is inclusive.
            while (((current != null) 
                        && ((stopAt == null) 
                        || !stopAt(current))));
            if ((current is T))
            {
                if (((predicate == null) 
                            || predicate(((T)(current)))))
                {
                    return ((T)(current));
                }
            }
            // A null predicate accepts any T.
            return default(T);
        }

        /// <summary>
        /// Helper method to find a parent of a particular type.
        /// </summary>
        /// <typeparam name="T">The type of parent being searched for.</typeparam>
        /// <param name="child">The FrameworkElement we are walking up the visual tree for.</param>
        /// <returns>The type or derivation being searched for.</returns>
        public static T FindParent<T>(this System.Windows.FrameworkElement child)
            where T : System.Windows.DependencyObject
        {
            // Follows the logical Parent, not the visual tree, so template-generated parents are
            // not seen. The walk ends at the first parent that is not a FrameworkElement.
            System.Windows.DependencyObject parentObject = child.Parent;
            if ((parentObject == null))
            {
                return default(T);
            }
            T parent = (parentObject as T);
            if ((parent != null))
            {
                return parent;
            }
            System.Windows.FrameworkElement frameworkParent = (parentObject 
                        as System.Windows.FrameworkElement);
            if ((frameworkParent != null))
            {
                return FindParent<T>(frameworkParent);
            }
            return default(T);
        }
        
        /// <summary>
        /// VisualHelper.RemoveChild
        /// </summary>
        public static void RemoveChild(this System.Windows.DependencyObject parent, System.Windows.UIElement child)
        {
            // Only Panel, Decorator, ContentPresenter and ContentControl parents are handled. Any
            // other parent is left unchanged without an error.
            System.Windows.Controls.Panel panel = (parent as System.Windows.Controls.Panel);
            if ((panel != null))
            {
                panel.Children.Remove(child);
                return;
            }
            System.Windows.Controls.Decorator decorator = (parent as System.Windows.Controls.Decorator);
            if ((decorator != null))
            {
                // The single-child slot is cleared only when it holds this exact child, so a
                // different current child is kept.
                if ((decorator.Child == child))
                {
                    decorator.Child = null;
                }
                return;
            }
            System.Windows.Controls.ContentPresenter contentPresenter = (parent as System.Windows.Controls.ContentPresenter);
            if ((contentPresenter != null))
            {
                if ((contentPresenter.Content == child))
                {
                    contentPresenter.Content = null;
                }
                return;
            }
            System.Windows.Controls.ContentControl contentControl = (parent as System.Windows.Controls.ContentControl);
            if ((contentControl != null))
            {
                if ((contentControl.Content == child))
                {
                    contentControl.Content = null;
                }
                return;
            }
        }
        
        /// <summary>
        /// Finds a Child of a given item in the visual tree. 
        /// </summary>
        /// <typeparam name="T">A direct or indirect parent
        /// of the queried item.</typeparam>
        /// <param name="parent">The visual parent to query.</param>
        /// <param name="childName">x:Name or Name of child. </param>
        /// <returns>The first parent item that matches the submitted 
        /// type parameter. If not matching item can be found, 
        /// a null parent is being returned.</returns>
        public static T FindChild<T>(this System.Windows.DependencyObject parent, string childName)
            where T : System.Windows.DependencyObject
        {
            if ((parent == null))
            {
                return default(T);
            }
            T childAsType = null;
            int childCount = System.Windows.Media.VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; (i < childCount); i = (i + 1))
            {
                System.Windows.DependencyObject child = System.Windows.Media.VisualTreeHelper.GetChild(parent, i);
                // Children that are not T are searched recursively. Children of a matching T are
                // not searched, even when the T is rejected by name.
                if (((child as T) == null))
                {
                    childAsType = FindChild<T>(child, childName);
                    if ((childAsType != null))
                    {
                        break;
                    }
                    continue;
                }
                // A null or empty childName accepts the first T found. Otherwise only a
                // FrameworkElement with that exact Name matches.
                if ((!string.IsNullOrEmpty(childName) 
                            && (!(child is System.Windows.FrameworkElement) 
                            || (((System.Windows.FrameworkElement)(child)).Name != childName))))
                {
                    continue;
                }
                {
                    childAsType = ((T)(child));
                    break;
                }
            }
            return childAsType;
        }
    }
}
#endif

namespace Dranetia.Phoenix.Common.Converters {
    
    
    /// <summary>
    /// A base that creates convenient implementations of <see cref="T:System.Windows.Data.IValueConverter" />.
    /// </summary>
    /// <typeparam name = "T">
    /// The type of values being targeted by this converter.
    /// </typeparam>
    public abstract class BooleanConverter<T> : System.Windows.Data.IValueConverter {
        
        /// <summary>
        /// Initializes a new instance of <see cref="T:BooleanConverter`1" />.
        /// </summary>
        public BooleanConverter()
        {
        }
        
        /// <summary>
        /// Initializes a new instance of <see cref="T:BooleanConverter`1" />.
        /// </summary>
        /// <param name = "trueValue">
        /// The value to use when the input is true.
        /// </param>
        /// <param name = "falseValue">
        /// The value to use when the input is false.
        /// </param>
        public BooleanConverter(T trueValue, T falseValue)
        {
            True = trueValue;
            False = falseValue;
        }
        
        /// <summary>
        /// Gets or sets the value to supply in the target type when the input is true.
        /// </summary>
        public T True
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets the value to supply in the target type when the input is false.
        /// </summary>
        public T False
        {
            get;
            set;
        }
        
        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name = "value">
        /// The value produced by the binding source.
        /// </param>
        /// <param name = "targetType">
        /// The type of the binding target property.
        /// </param>
        /// <param name = "parameter">
        /// The converter parameter to use.
        /// </param>
        /// <param name = "culture">
        /// The culture to use in the converter.
        /// </param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public virtual object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Anything that is not a boxed true, including null, maps to False.
            return value is bool && (bool)value ? True : False;
        }
        
        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <param name = "value">
        /// The value that is produced by the binding target.
        /// </param>
        /// <param name = "targetType">
        /// The type to convert to.
        /// </param>
        /// <param name = "parameter">
        /// The converter parameter to use.
        /// </param>
        /// <param name = "culture">
        /// The culture to use in the converter.
        /// </param>
        public virtual object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // ConvertBack returns true only for a value equal to True. For the visibility
            // converter, Hidden and Collapsed both convert back to false.
            return value is T && EqualityComparer<T>.Default.Equals((T)value, True);
        }
    }
}

namespace Dranetia.Phoenix.Common.Converters {
    
    
    /// <summary>
    /// BooleanToVisibilityConverter is a simple
    /// IValueConverter used to convert true
    /// to <see cref="F:System.Windows.Visibility.Visible" /> and false
    /// to <see cref="F:System.Windows.Visibility.Collapsed" />.
    /// </summary>
    public sealed class BooleanToVisibilityConverter : BooleanConverter<System.Windows.Visibility> {
        
        /// <summary>
        /// Initializes a new instance of <see cref="T:BooleanToVisibilityConverter" />.
        /// </summary>
        public BooleanToVisibilityConverter() : 
                base(System.Windows.Visibility.Visible, System.Windows.Visibility.Collapsed)
        {
        }
    }
}

namespace Dranetia.Phoenix.Common.Converters {
    
    
    /// <summary>
    /// IsNullConverter class definition
    /// </summary>
    public class IsNullConverter : System.Windows.Data.IValueConverter {
        
        private bool _inverted;
        
        /// <summary>
        /// Gets or sets inverted.
        /// </summary>
        public bool Inverted
        {
            get
            {
                return this._inverted;
            }
            set
            {
                this._inverted = value;
            }
        }
        
        /// <summary>
        /// IsNullConverter.Convert
        /// </summary>
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // With Inverted set, the result means "is not null".
            return Inverted ? value != null : value == null;
        }
        
        /// <summary>
        /// IsNullConverter.ConvertBack
        /// </summary>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This converter supports only one-way bindings, so ConvertBack always throws.
            throw new System.InvalidOperationException("IsNullConverter can only be used OneWay.");
        }
    }
}

namespace Dranetia.Phoenix.Common.Converters {
    
    
    /// <summary>
    /// ReverseBooleanConverter
    /// </summary>
    public sealed class ReverseBooleanConverter : BooleanConverter<bool> {
        
        /// <summary>
        /// Initializes a new instance of <see cref="T:ReverseBooleanConverter" />.
        /// </summary>
        public ReverseBooleanConverter() : 
                base(false, true)
        {
        }
    }
}

namespace Dranetia.Phoenix.Common.Behaviors {
    
    
    /// <summary>
    /// HighlightSearchStringInTextBlockBehavior class definition
    /// </summary>
    public class HighlightSearchStringInTextBlockBehavior : System.Windows.Interactivity.Behavior<System.Windows.Controls.TextBlock> {
        
        private System.Windows.Media.Brush _defaultHighlightForeground;
        
        /// <summary>
        /// TextBlock.Text attached property
        /// </summary>
        public static readonly System.Windows.DependencyProperty TextProperty = System.Windows.DependencyProperty.Register("Text", typeof(string), typeof(HighlightSearchStringInTextBlockBehavior), new System.Windows.FrameworkPropertyMetadata(string.Empty, ApplyChanges));

        /// <summary>
        /// HighlightText attached property
        /// </summary>
        public static readonly System.Windows.DependencyProperty HighlightTextProperty = System.Windows.DependencyProperty.Register("HighlightText", typeof(string), typeof(HighlightSearchStringInTextBlockBehavior), new System.Windows.FrameworkPropertyMetadata(string.Empty, ApplyChanges));

        /// <summary>
        /// HighlightRunStyle attached property
        /// </summary>
        public static readonly System.Windows.DependencyProperty HighlightRunStyleProperty = System.Windows.DependencyProperty.Register("HighlightRunStyle", typeof(System.Windows.Style), typeof(HighlightSearchStringInTextBlockBehavior), new System.Windows.FrameworkPropertyMetadata(null));

        /// <summary>
        /// Text
        /// </summary>
        public string Text
        {
            get
            {
                return ((string)(this.GetValue(TextProperty)));
            }
            set
            {
                this.SetValue(TextProperty, value);
            }
        }
        
        /// <summary>
        /// HighlightText
        /// </summary>
        public string HighlightText
        {
            get
            {
                return ((string)(this.GetValue(HighlightTextProperty)));
            }
            set
            {
                this.SetValue(HighlightTextProperty, value);
            }
        }
        
        /// <summary>
        /// HighlightRunStyle
        /// </summary>
        public System.Windows.Style HighlightRunStyle
        {
            get
            {
                return ((System.Windows.Style)(this.GetValue(HighlightRunStyleProperty)));
            }
            set
            {
                this.SetValue(HighlightRunStyleProperty, value);
            }
        }
        
        private System.Windows.Media.Brush DefaultHighlightForeground
        {
            get
            {
                if ((this._defaultHighlightForeground == null))
                {
                    // Looked up lazily through the attached TextBlock's resources, so this needs
                    // AssociatedObject. FindResource throws if the key cannot be found.
                    this._defaultHighlightForeground = (this.AssociatedObject.FindResource("TextColor10Brush") as System.Windows.Media.Brush);
                }
                return this._defaultHighlightForeground;
            }
            set
            {
                this._defaultHighlightForeground = value;
            }
        }
        
        /// <summary>
        /// HighlightSearchStringInTextBlockBehavior.OnAttached
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            this.ApplyChanges();
        }
        
        /// <summary>
        /// HighlightSearchStringInTextBlockBehavior.OnDetaching
        /// </summary>
        protected override void OnDetaching()
        {
            // Cleared on detach, so attaching to another element looks the brush up again from
            // that element's resources.
            this.DefaultHighlightForeground = null;
            base.OnDetaching();
        }
        
        private static void ApplyChanges(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // The callback fires for changes made before attach as well. ApplyChanges handles that
            // by checking AssociatedObject.
            HighlightSearchStringInTextBlockBehavior behavior = (d as HighlightSearchStringInTextBlockBehavior);
            behavior.ApplyChanges();
        }
        
        private void ApplyChanges()
        {
            if ((this.AssociatedObject != null))
            {
                // Inlines are cleared on every change so repeated updates do not accumulate runs.
                this.AssociatedObject.Inlines.Clear();
                if (Dranetia.Phoenix.Common.Extensions.StringExtensions.IsNullOrEmpty(this.HighlightText))
                {
                    this.AssociatedObject.Text = this.Text;
                }
                else if (Dranetia.Phoenix.Common.Extensions.StringExtensions.IsNullOrEmpty(this.Text))
                {
                    this.AssociatedObject.Text = string.Empty;
                }
                else
                {
                    // Text is emptied before inlines are added, because setting TextBlock.Text
                    // replaces the inline collection.
                    this.AssociatedObject.Text = string.Empty;
                    this.DoHighlighting();
                }
            }
        }
        
        private void DoHighlighting()
        {
            // The search string is escaped so it matches literally, and IgnoreCase is set. The
            // capturing group makes Split keep the matches. For example, "Abcabc" split on "bc"
            // gives "A", "bc", "a", "bc" and "".
            System.Text.RegularExpressions.Regex regEx = new System.Text.RegularExpressions.Regex(("(" + (System.Text.RegularExpressions.Regex.Escape(this.HighlightText) + ")")), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            System.Windows.Documents.InlineCollection inlines = this.AssociatedObject.Inlines;
            foreach (string part in regEx.Split(this.Text))
            {
                // Split has already separated every match, so a piece containing a match is itself
                // a highlighted piece. The original casing of the text is kept.
                if (regEx.Match(part).Success)
                {
                    System.Windows.Documents.Run highlighted = new System.Windows.Documents.Run(part);
                    // An explicit style takes precedence. The resource brush is used only when no
                    // style is set.
                    if ((this.HighlightRunStyle != null))
                    {
                        highlighted.Style = this.HighlightRunStyle;
                    }
                    else
                    {
                        highlighted.Foreground = this.DefaultHighlightForeground;
                    }
                    inlines.Add(highlighted);
                }
                else
                {
                    inlines.Add(part);
                }
            }
        }
    }
}

namespace Dranetia.Phoenix.Common.Behaviors {
    
    
    /// <summary>
    /// A memory safe behavior class. When subclassing, use the Initialize method to do your behavior setup.
    /// </summary>
    /// <typeparam name="T">The type the behavior is associated with.</typeparam>
    public abstract class MemorySafeBehavior<T> : System.Windows.Interactivity.Behavior<T>
        where T : System.Windows.FrameworkElement {
        
        /// <summary>
        /// Gets a value indicating whether this instance is cleaned up.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is cleaned up; otherwise, <c>false</c>.
        /// </value>
        protected bool IsCleanedUp
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is loaded.
        /// </summary>
        protected bool IsLoaded
        {
            get
            {
                return !this.IsCleanedUp;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MemorySafeBehavior&lt;T&gt;"/> class.
        /// </summary>
        protected MemorySafeBehavior()
        {
            // Starts in the cleaned-up state so the first InitBehavior registers its handlers.
            this.IsCleanedUp = true;
        }

        /// <summary>
        /// Derived behaviors call the OnSetup method to setup anything they need.
        /// </summary>
        protected abstract void OnSetup();

        /// <summary>
        /// Derived behaviors call their initialize methods after the setup is done to 
        /// attach events.
        /// </summary>
        protected abstract void Initialize();

        /// <summary>
        /// Derived behaviors call their OnCleanup methods to do the opposite of the Initialize method to detach events.
        /// </summary>
        protected abstract void OnCleanup();

        /// <summary>
        /// Attaches this behavior to the associated object.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            this.InitBehavior();
        }

        /// <summary>
        /// Initializes the behavior.
        /// </summary>
        protected void InitBehavior()
        {
            // The guard keeps repeated InitBehavior calls from registering Loaded and Unloaded
            // twice.
            if (this.IsCleanedUp)
            {
                this.IsCleanedUp = false;
                // Weak event subscriptions keep the element's events from holding this behavior
                // alive.
                System.Windows.WeakEventManager<T, System.Windows.RoutedEventArgs>.AddHandler(base.AssociatedObject, "Loaded", new System.EventHandler<System.Windows.RoutedEventArgs>(this.AssociatedObjectLoaded));
                System.Windows.WeakEventManager<T, System.Windows.RoutedEventArgs>.AddHandler(base.AssociatedObject, "Unloaded", new System.EventHandler<System.Windows.RoutedEventArgs>(this.AssociatedObjectUnloaded));
            }
        }

        private void AssociatedObjectLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Runs on every Loaded, so OnSetup and Initialize must tolerate running again after an
            // unload.
            this.OnSetup();
            this.Initialize();
            this.IsCleanedUp = false;
        }

        private void Cleanup()
        {
            // OnCleanup runs at most once per initialization. A later Unloaded or detach is a
            // no-op.
            if (!this.IsCleanedUp)
            {
                this.OnCleanup();
                this.IsCleanedUp = true;
            }
        }

        /// <summary>
        /// Detaches this behavior from its associated object.
        /// </summary>
        protected override void OnDetaching()
        {
            // Cleanup runs before the base detach, while AssociatedObject is still set for
            // OnCleanup to use.
            this.Cleanup();
            base.OnDetaching();
        }

        private void AssociatedObjectUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Cleanup();
        }
    }
}
