// Stand-in for Mono's internal XML parser (Mono.Xml.SecurityParser): parses with System.Xml and hands back a System.Security.SecurityElement tree; malformed XML throws.
using System.Security;
using System.Xml;

namespace Mono.Xml
{
	public class SecurityParser
	{
		private SecurityElement m_Root;

		public void LoadXml(string xml)
		{
			XmlDocument document = new XmlDocument();
			document.LoadXml(xml);
			m_Root = ToElement(document.DocumentElement);
		}

		public SecurityElement ToXml()
		{
			return m_Root;
		}

		private static SecurityElement ToElement(XmlElement node)
		{
			SecurityElement element = new SecurityElement(node.Name);
			foreach (XmlAttribute attribute in node.Attributes)
			{
				element.AddAttribute(attribute.Name, SecurityElement.Escape(attribute.Value));
			}
			foreach (XmlNode child in node.ChildNodes)
			{
				if (child is XmlElement)
				{
					element.AddChild(ToElement((XmlElement)child));
				}
				else if (child is XmlText || child is XmlCDataSection)
				{
					element.Text = SecurityElement.Escape(child.Value);
				}
			}
			return element;
		}
	}
}
