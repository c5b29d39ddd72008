/*
 * Registers a pass-through properties customizer with the GREE native layer.
 * InitializePropertiesSystem installs the shared instance as the customizer. That instance then
 * supplies the properties directory and hands the properties back untouched.
 */
using UnityEngine;
using System.Collections;

using GreeNative;

namespace Gree.Unity
{
	/// <summary>
	/// Implementation of IPropertiesCustomization.  Supplies the directory
	/// of the GREE Platform properties and leaves the properties unchanged.
	/// </summary>
	public class OFPropertiesCustomization : IPropertiesCustomization
	{	
		#region Singleton
		
		/// <summary>
		/// Created by the static initializer, so Instance is never null.
		/// </summary>
		private static OFPropertiesCustomization _instance = new OFPropertiesCustomization();
		
		/// <summary>
		/// Gets an unchanging instance of OFPropertiesCustomization.
        /// </summary>
		public static OFPropertiesCustomization Instance { get { return _instance; } }
		
		#endregion

        #region IPropertiesCustomization
		
		
		/// <summary>
		/// Gets the name of the directory containing platform properties.
        /// </summary>
		public string PropertiesDirectory { get{ return "GamePreferences/"; } }


        /// <summary>
		/// Returns the properties as they are.
        /// </summary>
		/// <param name="properties">GREE Platform properties to customize</param>
		/// <returns>The GREE Platform properties.</returns>
		public System.Collections.Hashtable CustomizeProperties(System.Collections.Hashtable properties)
        {
			// The same table object is returned unchanged, so callers get back their own input.
			return properties;
		}
		
        /// <summary>
		/// Initializes and customizes GREE Platform properties.  The system
        /// should be initialized prior to other GREE Platform system calls.
		/// </summary>
        /// <remarks>
        /// Calling UnityToNativeProperties.LoadAndSendPropertiesToNative() 
        /// requires the system to be initialized.
        /// </remarks>
        public static void InitializePropertiesSystem()
        {
            // Both the splash screen and RenderLoop call this in Awake, before loading the
            // properties and sending them to native code.
            Properties.PropertiesCustomizer = OFPropertiesCustomization.Instance;
        }
        
        #endregion
	}
}
