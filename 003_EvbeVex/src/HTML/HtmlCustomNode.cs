using System;
using System.Collections;

namespace EvbeVex.HTML
{

	//																		    //
	//	              CLASSE HtmlCustomNode										//
	//                                                                          //  
	//-------------------------------------------------------------------------- //
	internal class HtmlCustomNode
	{
		public HtmlCustomNode parent;
		public HtmlCustomNode previous;
		public HtmlCustomNode next;
		public string name;			//Nome del tag 
		public int id;				//Identificativo del nodo(univoco)
		public int level;			//Livello dell'annidamento
		public bool closed;			//Flag di avvenuta chiusura del tag, (per tag senza chiusura esplicita)

		// Costruttore
		public HtmlCustomNode()
		{//--------------------------


			this.name="";
			this.id=0;
			this.level=0;
			this.closed=false;
	

		}
		//-------------------------------------
		// AddToTree
		//--------------------------
		public void AddToTree(HtmlTreeManager htmltree)
		{//-----------------------------------------------
			// The tree manager decides where the node goes and the numbers it gets.
			htmltree.AddNode(this);
		}
		//-----------------------------
		// Close()
		//-----------------------------
		public void Close()
		{//-------------
			this.closed=true;
		}
		//------------------------------
		// Fine class HtmlCustomNode


	}
	//================================



	//																		    //
	//	              CLASSE HtmlTextNode										//
	//-------------------------------------------------------------------------- //
	internal class HtmlTextNode: HtmlCustomNode
	{
			
		public HtmlTextNode(string newtext)
		{//-----------------------------
			this.name=newtext;
			// A text node has no children, so it is closed straight away and later nodes become
			// its siblings.
			this.Close();
		}

	}
	//========================================



	//
	//	 Attributi relativi all'oggetto HtmlTagNode
	//
	//--------------------------------------------
	internal class AttributeClass
	{
		public string name; // Name  Attributo di tipo Nome
		public string value; // Value Attributo di tipo Valore
		//-----
		public AttributeClass(string Name, string Value)  //Constructor
		{//----------------------------------------------
			this.name=Name;
			this.value=Value;
		}

	}
	//============================================



	//																		    //
	//	              CLASSE HtmlTagNode													//
	//**************************************************************************
	internal class HtmlTagNode: HtmlCustomNode
	{//----------------------------------------

		/// <summary>
		/// This flag is set to false when the tag is built.
		/// </summary>
		public bool ContainText;		// false se contiene altri tag

		public System.Collections.ArrayList Childs;
		public System.Collections.ArrayList Attributes; // StatementAttribute

		//-----------
		// Constructor
		public HtmlTagNode(string newname)
		{//-----------------------------
			this.name=newname;
			this.ContainText=false;
			this.Childs=new ArrayList();
			this.Attributes = new ArrayList();

		}
		//--------------------
		// Metodo AddAttribute
		public void AddAttribute(string attr_name, string attr_value)
		{//------------
			// Inserisce nella lista Attributes l'attributo in arrivo 
			AttributeClass s =new AttributeClass(attr_name, attr_value);
			// Names may repeat; GetAttribute returns the first match.
			this.Attributes.Add(s);
				
		}
		//---------------------------
		// Metodo GetAttribute
		public AttributeClass GetAttribute(string attr_name)
		{//------------
			// Cerca l'attributo per nome, senza distinguere maiuscole e minuscole
			for(int i = 0; i < this.Attributes.Count; i++)
			{
				// A null attribute name throws here.
				if (((AttributeClass)this.Attributes[i]).name.ToLower()==attr_name.ToLower()) 
					return (AttributeClass)this.Attributes[i];
			}
			return null;
				
		}

		//============================================
		// FINE CLASSE HtmlTagNode
		//*************************************************

	}

}
