using System.Runtime.CompilerServices;
using PWID.Interfaces;

// The frame finds the add-in class of this assembly through this attribute (as in 030).
[assembly: QuaneVelAddin(typeof(PWFDIAddin.clsPWFDIAddin), "6330D498-5B26-4D8E-B808-80D3C61AB1BC", "D34C5CB5-68DE-4119-92A2-9D7E672E21D6")]
[assembly: InternalsVisibleTo("FdiAddin.Tests")]
