/*
 * Stores the identity and display information that the host reads through IQuaneVelDescriptor and
 * IQuaneVelInfomation. Derived classes fill it through the protected SetQuaneVelDescriptor and
 * SetQuaneVelInformation methods. An empty id falls back to a generated GUID, and an empty version
 * falls back to the defining assembly's version.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Drawing;
using PWID.Interfaces;
using PWID.Enumerations;


namespace PWBaseAddin.BaseClasses
{
	/// <summary>
	/// This class exists to make implementation of addins very easy.
	/// Just derive from this class and you have all you need to get the addin working
	/// </summary>
	public abstract class clsPWBaseClass : clsBaseClass, IQuaneVelDescriptor, IQuaneVelInfomation
	{
		string m_Id = "";

		QuaneVelEnumObjectTyp m_ObjectTyp;

		string m_Version = "";

		string m_Company = "";

		Icon m_CompanyIcon = null;

		string m_Description = "";

		Icon m_Icon = null;

		string m_Name = "";

		public clsPWBaseClass()
		{
		}
		
		public clsPWBaseClass(string id) : this()
		{
			m_Id = id;
		}
		
		#region IQuaneVelDescriptor

		string IQuaneVelDescriptor.Id
		{
			get 
			{ 
				// An empty id is replaced once by an upper-case, brace-wrapped GUID, so later
				// reads return the same value.
				if (m_Id == "")
				{
					m_Id = "{" + Guid.NewGuid().ToString().ToUpper() + "}";
				}
				return m_Id;
			}
		}

		QuaneVelEnumObjectTyp IQuaneVelDescriptor.ObjectTyp
		{
			get { return m_ObjectTyp; }
		}

		string IQuaneVelDescriptor.Version
		{
			get 
			{
				if (m_Version == "")
				{
					// The version is resolved lazily from the assembly defining this add-in, only
					// if none was set.
					m_Version = this.GetType().Assembly.GetName().Version.ToString();
				}
				return m_Version; 
			}
		}

		
		#endregion

		#region IQuaneVelInfomation

		string IQuaneVelInfomation.Company
		{
			get { return m_Company; }
		}

		Icon IQuaneVelInfomation.CompanyIcon
		{
			get { return m_CompanyIcon; }
		}

		string IQuaneVelInfomation.Description
		{
			get { return m_Description; }
		}

		Icon IQuaneVelInfomation.Icon
		{
			get { return m_Icon; }
		}

		string IQuaneVelInfomation.Name
		{
			get { return m_Name; }
		}

		#endregion

		protected void SetQuaneVelDescriptor(string id, QuaneVelEnumObjectTyp objecttyp, string version)
		{
			// Sets the id and then delegates, so object type and version are assigned in one
			// place.
			m_Id = id;
			SetQuaneVelDescriptor(objecttyp, version);
		}

		protected void SetQuaneVelDescriptor(QuaneVelEnumObjectTyp objecttyp, string version)
		{
			m_ObjectTyp = objecttyp;
			// Passing "" here makes the Version getter resolve the assembly version on its next
			// read.
			m_Version = version;
		}

		protected void SetQuaneVelInformation(string name, string description, Icon icon, string company, Icon companyicon)
		{
			m_Name = name;
			m_Description = description;
			m_Icon = icon;
			m_Company = company;
			m_CompanyIcon = companyicon;
		}

		protected override bool Dispose(bool disposing)
		{
			bool bret = false;

			bret = true;

			if (disposing)
			{
				try
				{
		
					bret = true;
				}
				catch (Exception)
				{

				}
			}
			else
			{
				bret = true;
			}

			// The icon references are cleared before the base class runs. Its result is what
			// Dispose returns, and clsBaseClass suppresses finalization only when that result is
			// true.
			if (bret)
			{
				m_CompanyIcon = null;
				m_Icon = null;
				bret = base.Dispose(disposing);
			}

			return bret;
		}
	}
}
