// Contents tree of the MSDN template (copied as tree.js): a node's subnodes open and close on a
// click of its image, the clicked link is marked, and "sync toc" finds the page of the main frame.
var selectedAnchor = null;

function subnodes(node)
{
	for (var child = node.firstChild; child != null; child = child.nextSibling)
	{
		if (child.className == "treeSubnodes" || child.className == "treeSubnodesHidden")
			return child;
	}
	return null;
}

function setExpanded(node, expanded)
{
	var sub = subnodes(node);
	if (sub == null)
		return;
	sub.className = expanded ? "treeSubnodes" : "treeSubnodesHidden";
	node.getElementsByTagName("img")[0].src = expanded ? "treenodeminus.gif" : "treenodeplus.gif";
}

function expandCollapse(node)
{
	var sub = subnodes(node);
	setExpanded(node, sub != null && sub.className == "treeSubnodesHidden");
}

function clickAnchor(anchor)
{
	if (selectedAnchor != null)
		selectedAnchor.className = "treeUnselected";
	anchor.className = "treeSelected";
	selectedAnchor = anchor;
}

function resizeTree()
{
	var tree = document.getElementById("tree");
	tree.style.height = Math.max(document.documentElement.clientHeight - tree.offsetTop, 0) + "px";
}

function syncTree(url)
{
	var page = decodeURIComponent(url.split("#")[0].substring(url.lastIndexOf("/") + 1));
	var anchors = document.getElementById("tree").getElementsByTagName("a");
	for (var i = 0; i < anchors.length; i++)
	{
		if (decodeURIComponent(anchors[i].getAttribute("href")) == page)
		{
			for (var node = anchors[i].parentNode.parentNode; node != null && node.id != "tree"; node = node.parentNode)
			{
				if (node.className == "treeNode")
					setExpanded(node, true);
			}
			clickAnchor(anchors[i]);
			anchors[i].scrollIntoView();
			return;
		}
	}
}
