/*
 * Registers the input-device layer in the Unity container: one shared InputDeviceManager, one
 * container-owned instance of each hardware device driver, and one named IInputDevice adapter per
 * device. A Lazy list of every named adapter is then registered as an instance. It delays building
 * the adapters until a consumer first reads it.
 */
using Unity;
using Unity.Lifetime;
using Unity.Injection;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Infrastructure;
using Dranetia.Phoenix.PhoenixInputDevices;
using Dranetia.Phoenix.PhoenixInputDevices.Devices;
using Dranetia.Phoenix.PhoenixInputDevices.InputDevices;
using Dranetia.Phoenix.PhoenixInputDevices.Interfaces;
using Dranetia.Phoenix.UI.InputDevices;
using Dranetia.Phoenix.UI.Util;
using System;
using System.Collections.Generic;
using WpfUsbHidLibrary.Devices;
using WpfUsbHidLibrary.Devices.SpacemousePro;

namespace Dranetia.Phoenix.UI.Modules
{
    /// <summary>
    /// Class DeviceModule. Implements the <see cref="IModule" />
    /// </summary>
    /// <seealso cref="IModule" />
    public class DeviceModule : IModule
    {
        /// <summary>
        /// Registers the types.
        /// </summary>
        /// <param name="container">The container.</param>
        public void RegisterTypes(IUnityContainer container)
        {
            // The concrete manager gets the container-owned lifetime first, and the two interface
            // mappings carry no lifetime manager of their own; they point at that concrete type,
            // which lets both interfaces resolve through the single InputDeviceManager.
            container.RegisterType<InputDeviceManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IInputDeviceManagerHost, InputDeviceManager>();
            container.RegisterType<IInputDeviceManager, InputDeviceManager>();

            // keyboard
            container.RegisterType<IG710Keyboard, G710Keyboard>(new ContainerControlledLifetimeManager());
            // Each driver is container-owned, so every adapter that depends on the same driver
            // interface receives the same driver object.
            container.RegisterType<IG910SparkKeyboard, G910SparkKeyboard>(new ContainerControlledLifetimeManager());
            container.RegisterType<IG910SpectrumKeyboard, G910SpectrumKeyboard>(new ContainerControlledLifetimeManager());

            // spacemouse
            container.RegisterType<ISpacemousePro, SpacemousePro>(new ContainerControlledLifetimeManager());

            // STIKKB keypad
            container.RegisterType<IKBD5000Keypad, KBD5000Keypad>(new ContainerControlledLifetimeManager());
            container.RegisterType<IKBD5000Jog, KBD5000Jog>(new ContainerControlledLifetimeManager());
            container.RegisterType<IKBD5000Joystick, KBD5000Joystick>(new ContainerControlledLifetimeManager());

            //input devices
            container.RegisterType<IInputDevice, SpacemouseInputDevice>("Spacemouse");
            container.RegisterType<IInputDevice, G710InputDevice>("G710");
            container.RegisterType<IInputDevice, G910SparkInputDevice>("G910Spark");
            container.RegisterType<IInputDevice, G910SpectrumInputDevice>("G910Spectrum");
            container.RegisterType<IInputDevice, KBD5000KeypadInputDevice>("KBDKEY");
            container.RegisterType<IInputDevice, KBD5000JogInputDevice>("KBDJOG");
            // InjectionConstructor makes Unity use the constructor taking exactly these three
            // parameter types, each resolved from the container.
            container.RegisterType<IInputDevice, KBD5000JoystickInputDevice>("KBDJOY",
                new InjectionConstructor(
                    typeof(IInputDeviceManager),
                    typeof(IKBD5000Joystick),
                    typeof(Common.Threading.ISchedulerFactory)
                ));

            // The lambda captures the container, so ResolveAll runs only on the first read of
            // Value, after all named registrations above exist; Lazy then hands back that same
            // result on later reads.
            container.RegisterInstance(new Lazy<IEnumerable<IInputDevice>>(() => container.ResolveAll<IInputDevice>()));
        }
    }
}
