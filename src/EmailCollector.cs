using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// Checks e-mail addresses and keeps the given ones on the device, one Easy Save list per
/// collection type ("CollectedEmails.txt?tag=Newsletter", ...), for a later run to send on.
/// </summary>
public class EmailCollector
{
	const string keyPrefix = "CollectedEmails.txt?tag=";

	static readonly Regex emailPattern = new Regex(@"^[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+(\.[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+)*@([A-Za-z0-9]([A-Za-z0-9-]*[A-Za-z0-9])?\.)+[A-Za-z]{2,}$");

	static EmailCollector instance;

	public static EmailCollector Instance
	{
		get
		{
			if (instance == null)
				instance = new EmailCollector();
			return instance;
		}
	}

	public bool IsEmail(string p_email)
	{
		return p_email != null && p_email.Length <= 254 && emailPattern.IsMatch(p_email);
	}

	/// <summary>
	/// Adds the address to the stored list of its type, once.
	/// </summary>
	public void StoreEmail(string p_email, EmailCollectionType p_type)
	{
		List<string> emails = new List<string>();
		ES2Helper.LoadElementsList<string>(ref emails, keyPrefix + p_type);
		if (!emails.Contains(p_email))
		{
			emails.Add(p_email);
			ES2Helper.SaveElementsList<string>(emails, keyPrefix + p_type);
		}
	}
}
