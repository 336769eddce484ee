/*
 * COM-visible dual interface with a single call requesting a status refresh for apartment members.
 */
using System;
using System.Runtime.InteropServices;

namespace BasicComponents.BasicDeviceModel.Presentation
{
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[Guid("27AC73BB-5ED9-490d-8BB8-E457E0FFDDA4")]
	public interface IEditModeAdministration
	{
		void TriggerStatusRefreshForApartmentMembers();
	}
}
