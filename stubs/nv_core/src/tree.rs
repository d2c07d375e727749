// The notebook tree: notebooks, sections (with subsections) and pages of a workspace, the changes
// the app queues on them (applied at once online, kept by the core offline: see sync.rs), copies,
// colours and icons, and the trash that deleting moves things to.

use crate::ffi::{arg, arg_opt_str, arg_str, ret, ret_str, CoreError, RustBuffer};
use crate::store::{now, Core, Service};
use crate::workspace::{days_left, is_admin, ms_of, Notes};

persist_enum!(pub enum TrashKind { Page, Section, Notebook });
persist_enum!(pub enum GrantRole { View, Edit, Manage });
persist_enum!(pub enum GrantPrincipalKind { User, Team, Workspace });

/// Access to a notebook given to a person, a team or a whole workspace.
#[derive(Default, Clone)]
pub struct Grant {
    pub kind: GrantPrincipalKind,
    pub principal_id: String,
    pub role: GrantRole,
}
persist!(Grant { kind, principal_id, role });

/// When and by whom a node went to the trash (its contents go with it, unmarked).
#[derive(Default, Clone)]
pub struct Trash {
    pub at: String,
    pub by: String,
}
persist!(Trash { at, by });

#[derive(Default, Clone)]
pub struct Notebook {
    pub id: String,
    pub workspace_id: String,
    pub name: String,
    pub color: String,
    /// "private" (its creator and its grants) or "shared" / "public" (every member)
    pub visibility: String,
    pub created_by: String,
    pub position: f64,
    pub trashed: Option<Trash>,
    pub grants: Vec<Grant>,
}
persist!(Notebook { id, workspace_id, name, color, visibility, created_by, position, trashed, grants });

#[derive(Default, Clone)]
pub struct Section {
    pub id: String,
    pub notebook_id: String,
    pub parent_id: Option<String>,
    pub name: String,
    pub color: String,
    pub position: f64,
    pub trashed: Option<Trash>,
}
persist!(Section { id, notebook_id, parent_id, name, color, position, trashed });

#[derive(Default, Clone)]
pub struct Page {
    pub id: String,
    pub section_id: String,
    pub title: String,
    pub icon: Option<String>,
    pub position: f64,
    pub created_by: String,
    pub updated_at: String,
    /// Locked with this account's locked-notes password (locks.rs). The content is pages.rs's.
    pub locked_by: Option<String>,
    pub trashed: Option<Trash>,
}
persist!(Page { id, section_id, title, icon, position, created_by, updated_at, locked_by, trashed });

// ---- wire records ----

/// Notebook = { id, name, color, visibility, position: f64 }
#[derive(Default)]
pub struct NotebookOut {
    pub id: String,
    pub name: String,
    pub color: String,
    pub visibility: String,
    pub position: f64,
}
persist!(NotebookOut { id, name, color, visibility, position });

/// Section = { id, notebook_id, parent_id: Option<String>, name, color, position: f64 }
#[derive(Default)]
pub struct SectionOut {
    pub id: String,
    pub notebook_id: String,
    pub parent_id: Option<String>,
    pub name: String,
    pub color: String,
    pub position: f64,
}
persist!(SectionOut { id, notebook_id, parent_id, name, color, position });

/// PageMeta = { id, section_id, title, icon: Option<String>, position: f64, updated_at, locked }
#[derive(Default, Clone)]
pub struct PageMeta {
    pub id: String,
    pub section_id: String,
    pub title: String,
    pub icon: Option<String>,
    pub position: f64,
    pub updated_at: String,
    pub locked: bool,
}
persist!(PageMeta { id, section_id, title, icon, position, updated_at, locked });

/// Tree = { notebooks, sections, pages }
#[derive(Default)]
pub struct TreeOut {
    pub notebooks: Vec<NotebookOut>,
    pub sections: Vec<SectionOut>,
    pub pages: Vec<PageMeta>,
}
persist!(TreeOut { notebooks, sections, pages });

/// TreeNotebook = { id, workspace_id, name, color, visibility, created_by, position, my_role, only_me }
#[derive(Default)]
pub struct TreeNotebook {
    pub id: String,
    pub workspace_id: String,
    pub name: String,
    pub color: String,
    pub visibility: String,
    pub created_by: String,
    pub position: f64,
    pub my_role: GrantRole,
    pub only_me: bool,
}
persist!(TreeNotebook { id, workspace_id, name, color, visibility, created_by, position, my_role, only_me });

/// OtherNotebook = { id, workspace_id, name, color, created_by, created_by_name: Option<String> }
#[derive(Default)]
pub struct OtherNotebook {
    pub id: String,
    pub workspace_id: String,
    pub name: String,
    pub color: String,
    pub created_by: String,
    pub created_by_name: Option<String>,
}
persist!(OtherNotebook { id, workspace_id, name, color, created_by, created_by_name });

/// TreeWorkspace = { id, name, role, created_at, is_default, notebooks, other_notebooks }
#[derive(Default)]
pub struct TreeWorkspace {
    pub id: String,
    pub name: String,
    pub role: String,
    pub created_at: String,
    pub is_default: bool,
    pub notebooks: Vec<TreeNotebook>,
    pub other_notebooks: Vec<OtherNotebook>,
}
persist!(TreeWorkspace { id, name, role, created_at, is_default, notebooks, other_notebooks });

/// AccountTree = { unified, default_workspace_id: Option<String>, workspaces, sections, pages }
#[derive(Default)]
pub struct AccountTree {
    pub unified: bool,
    pub default_workspace_id: Option<String>,
    pub workspaces: Vec<TreeWorkspace>,
    pub sections: Vec<SectionOut>,
    pub pages: Vec<PageMeta>,
}
persist!(AccountTree { unified, default_workspace_id, workspaces, sections, pages });

/// TrashEntry = { kind, id, name, icon, deleted_at, deleted_by, deleted_by_name, expires_at, days_left, path, pages, sections }
#[derive(Default)]
pub struct TrashEntry {
    pub kind: TrashKind,
    pub id: String,
    pub name: String,
    pub icon: Option<String>,
    pub deleted_at: String,
    pub deleted_by: Option<String>,
    pub deleted_by_name: Option<String>,
    pub expires_at: String,
    pub days_left: u32,
    pub path: String,
    pub pages: u32,
    pub sections: u32,
}
persist!(TrashEntry { kind, id, name, icon, deleted_at, deleted_by, deleted_by_name, expires_at, days_left, path, pages, sections });

/// A change to the tree, as the `queue_*` functions take it.
#[derive(Clone, Debug)]
pub enum Op {
    CreateNotebook { id: String, ws: String, name: String, color: String, visibility: String },
    CreateSection { id: String, notebook: String, parent: Option<String>, name: String, color: String },
    CreatePage { id: String, section: String, title: String },
    Rename { kind: TrashKind, id: String, name: String },
    MoveNotebook { id: String, index: Option<u32> },
    MoveSection { id: String, notebook: String, parent: Option<String>, index: Option<u32> },
    MovePage { id: String, section: Option<String>, index: Option<u32> },
    Delete { kind: TrashKind, id: String },
}

impl Op {
    /// The node the change is about.
    pub fn node(&self) -> &str {
        match self {
            Op::CreateNotebook { id, .. } | Op::CreateSection { id, .. } | Op::CreatePage { id, .. } => id,
            Op::Rename { id, .. } | Op::MoveNotebook { id, .. } | Op::MoveSection { id, .. } => id,
            Op::MovePage { id, .. } | Op::Delete { id, .. } => id,
        }
    }
}

/// Puts `moved` at `index` (or last) among the items out of the trash that `sibling` picks and
/// numbers them 1, 2, ...
fn reorder<T>(items: &mut [T], key: fn(&mut T) -> (&str, &mut f64, bool), sibling: impl Fn(&T) -> bool, moved: &str, index: Option<u32>) {
    let mut order: Vec<(f64, String)> = Vec::new();
    for t in items.iter_mut() {
        if sibling(t) {
            let (id, pos, live) = key(t);
            if id != moved && live {
                order.push((*pos, id.to_string()));
            }
        }
    }
    order.sort_by(|a, b| a.0.total_cmp(&b.0));
    let mut ids: Vec<String> = order.into_iter().map(|o| o.1).collect();
    ids.insert(index.map_or(ids.len(), |i| (i as usize).min(ids.len())), moved.to_string());
    for t in items.iter_mut() {
        let (id, pos, _) = key(t);
        if let Some(i) = ids.iter().position(|x| x == id) {
            *pos = i as f64 + 1.0;
        }
    }
}
fn nb_key(n: &mut Notebook) -> (&str, &mut f64, bool) {
    (&n.id, &mut n.position, n.trashed.is_none())
}
fn sec_key(n: &mut Section) -> (&str, &mut f64, bool) {
    (&n.id, &mut n.position, n.trashed.is_none())
}
fn page_key(n: &mut Page) -> (&str, &mut f64, bool) {
    (&n.id, &mut n.position, n.trashed.is_none())
}

pub fn name_of(name: &str, what: &str) -> Result<String, CoreError> {
    match name.trim() {
        "" => Err(CoreError::invalid(&format!("A {what} needs a name"))),
        n => Ok(n.to_string()),
    }
}

fn check_visibility(v: &str) -> Result<(), CoreError> {
    match v {
        "private" | "shared" | "public" => Ok(()),
        _ => Err(CoreError::invalid("Visibility is private, shared or public")),
    }
}

impl Notes {
    pub fn notebook(&self, id: &str) -> Option<&Notebook> {
        self.notebooks.iter().find(|n| n.id == id)
    }
    pub fn section(&self, id: &str) -> Option<&Section> {
        self.sections.iter().find(|n| n.id == id)
    }
    pub fn page(&self, id: &str) -> Option<&Page> {
        self.pages.iter().find(|n| n.id == id)
    }
    fn notebook_mut(&mut self, id: &str) -> &mut Notebook {
        self.notebooks.iter_mut().find(|n| n.id == id).unwrap()
    }
    fn section_mut(&mut self, id: &str) -> &mut Section {
        self.sections.iter_mut().find(|n| n.id == id).unwrap()
    }
    pub fn page_mut(&mut self, id: &str) -> &mut Page {
        self.pages.iter_mut().find(|n| n.id == id).unwrap()
    }

    /// A private notebook is hidden from members without a grant (its creator always sees it).
    pub fn visible(&self, nb: &Notebook, user: &str) -> bool {
        nb.visibility != "private" || nb.created_by == user || self.grant_of(nb, user).is_some()
    }

    /// The highest role the notebook's grants give `user`.
    pub fn grant_of(&self, nb: &Notebook, user: &str) -> Option<GrantRole> {
        let reaches = |g: &&Grant| match g.kind {
            GrantPrincipalKind::User => g.principal_id == user,
            GrantPrincipalKind::Team => self.teams.iter().any(|t| t.team.id == g.principal_id && t.team.member_ids.iter().any(|m| m == user)),
            GrantPrincipalKind::Workspace => g.principal_id == nb.workspace_id && self.role(&nb.workspace_id, user).is_some(),
        };
        nb.grants.iter().filter(reaches).map(|g| g.role).max()
    }

    /// Whether a section and everything above it is out of the trash.
    pub fn section_live(&self, id: &str) -> bool {
        let Some(s) = self.section(id) else { return false };
        s.trashed.is_none()
            && s.parent_id.as_deref().map_or(true, |p| self.section_live(p))
            && self.notebook(&s.notebook_id).is_some_and(|n| n.trashed.is_none())
    }
    pub fn page_live(&self, id: &str) -> bool {
        self.page(id).is_some_and(|p| p.trashed.is_none() && self.section_live(&p.section_id))
    }

    /// The workspace a node is in ("" when unknown).
    pub fn ws_of(&self, kind: TrashKind, id: &str) -> String {
        let nb = match kind {
            TrashKind::Notebook => Some(id.to_string()),
            TrashKind::Section => self.section(id).map(|s| s.notebook_id.clone()),
            TrashKind::Page => self.page(id).and_then(|p| self.section(&p.section_id)).map(|s| s.notebook_id.clone()),
        };
        nb.and_then(|nb| self.notebook(&nb)).map(|n| n.workspace_id.clone()).unwrap_or_default()
    }

    /// Checks that `user` sees the node (and may change it when `edit`); not_found otherwise.
    /// Returns the node's workspace.
    pub fn reach(&self, kind: TrashKind, id: &str, user: &str, edit: bool) -> Result<String, CoreError> {
        let what = match kind {
            TrashKind::Notebook => "Notebook",
            TrashKind::Section => "Section",
            TrashKind::Page => "Page",
        };
        let nb = match kind {
            TrashKind::Notebook => self.notebook(id),
            TrashKind::Section => self.section(id).and_then(|s| self.notebook(&s.notebook_id)),
            TrashKind::Page => self.page(id).and_then(|p| self.section(&p.section_id)).and_then(|s| self.notebook(&s.notebook_id)),
        };
        let nb = nb.filter(|nb| self.role(&nb.workspace_id, user).is_some() && self.visible(nb, user));
        let nb = nb.ok_or_else(|| CoreError::not_found(what))?;
        if edit {
            self.editor(&nb.workspace_id, user)?;
        }
        Ok(nb.workspace_id.clone())
    }

    /// Like `reach`, for a node that must also be out of the trash.
    pub fn reach_live(&self, kind: TrashKind, id: &str, user: &str, edit: bool) -> Result<String, CoreError> {
        let ws = self.reach(kind, id, user, edit)?;
        let live = match kind {
            TrashKind::Notebook => self.notebook(id).is_some_and(|n| n.trashed.is_none()),
            TrashKind::Section => self.section_live(id),
            TrashKind::Page => self.page_live(id),
        };
        if !live {
            return Err(CoreError::not_found(&format!("{kind:?}")));
        }
        Ok(ws)
    }

    /// Section ids under `id` (itself included).
    pub fn subtree(&self, id: &str) -> Vec<String> {
        let mut out = vec![id.to_string()];
        let mut i = 0;
        while i < out.len() {
            let kids = self.sections.iter().filter(|s| s.parent_id.as_deref() == Some(out[i].as_str())).map(|s| s.id.clone());
            out.extend(kids.collect::<Vec<_>>());
            i += 1;
        }
        out
    }

    pub fn remove_section(&mut self, id: &str) {
        let ids = self.subtree(id);
        self.pages.retain(|p| !ids.contains(&p.section_id));
        self.sections.retain(|s| !ids.contains(&s.id));
    }

    pub fn remove_notebook(&mut self, id: &str) {
        let tops: Vec<String> = self.sections.iter().filter(|s| s.notebook_id == id).map(|s| s.id.clone()).collect();
        tops.iter().for_each(|s| self.remove_section(s));
        self.notebooks.retain(|n| n.id != id);
    }

    /// "Notebook › Section › Subsection" for a section.
    pub fn path(&self, section: &str) -> String {
        let mut parts = Vec::new();
        let mut cur = self.section(section);
        while let Some(s) = cur {
            parts.push(s.name.clone());
            cur = s.parent_id.as_deref().and_then(|p| self.section(p));
            if cur.is_none() {
                parts.extend(self.notebook(&s.notebook_id).map(|n| n.name.clone()));
            }
        }
        parts.reverse();
        parts.join(" › ")
    }

    fn touch(&mut self, page: &str) {
        self.page_mut(page).updated_at = now();
    }

    /// Applies one change as `me` (the same rules online and on the core's offline copy).
    pub fn apply(&mut self, me: &str, op: &Op) -> Result<(), CoreError> {
        use TrashKind::*;
        match op.clone() {
            Op::CreateNotebook { id, ws, name, color, visibility } => {
                self.editor(&ws, me)?;
                let name = name_of(&name, "notebook")?;
                check_visibility(&visibility)?;
                let nb = self::Notebook { id: id.clone(), workspace_id: ws.clone(), name: name.clone(), color, visibility, created_by: me.into(), ..Default::default() };
                self.notebooks.push(nb);
                reorder(&mut self.notebooks, nb_key, |n| n.workspace_id == ws, &id, None);
                self.log(&ws, me, "created", "notebook", &id, format!("created notebook {name}"));
            }
            Op::CreateSection { id, notebook, parent, name, color } => {
                let ws = self.reach_live(Notebook, &notebook, me, true)?;
                if let Some(p) = &parent {
                    self.reach_live(Section, p, me, false)?;
                    if self.section(p).is_some_and(|s| s.notebook_id != notebook) {
                        return Err(CoreError::invalid("The parent section is in another notebook"));
                    }
                }
                let name = name_of(&name, "section")?;
                let sec = self::Section { id: id.clone(), notebook_id: notebook.clone(), parent_id: parent.clone(), name: name.clone(), color, ..Default::default() };
                self.sections.push(sec);
                reorder(&mut self.sections, sec_key, |s| s.notebook_id == notebook && s.parent_id == parent, &id, None);
                self.log(&ws, me, "created", "section", &id, format!("created section {name}"));
            }
            Op::CreatePage { id, section, title } => {
                let ws = self.reach_live(Section, &section, me, true)?;
                let page = self::Page { id: id.clone(), section_id: section.clone(), title: title.trim().into(), created_by: me.into(), updated_at: now(), ..Default::default() };
                self.pages.push(page);
                reorder(&mut self.pages, page_key, |p| p.section_id == section, &id, None);
                self.log(&ws, me, "created", "page", &id, format!("created page {}", title.trim()));
            }
            Op::Rename { kind, id, name } => {
                let ws = self.reach_live(kind, &id, me, true)?;
                let old = match kind {
                    Notebook => std::mem::replace(&mut self.notebook_mut(&id).name, name_of(&name, "notebook")?),
                    Section => std::mem::replace(&mut self.section_mut(&id).name, name_of(&name, "section")?),
                    Page => {
                        self.touch(&id);
                        std::mem::replace(&mut self.page_mut(&id).title, name.trim().into())
                    }
                };
                let what = format!("{kind:?}").to_lowercase();
                self.log(&ws, me, "renamed", &what, &id, format!("renamed {what} {old} to {}", name.trim()));
            }
            Op::MoveNotebook { id, index } => {
                let ws = self.reach_live(Notebook, &id, me, true)?;
                reorder(&mut self.notebooks, nb_key, |n| n.workspace_id == ws, &id, index);
                self.log(&ws, me, "moved", "notebook", &id, format!("moved notebook {}", self.notebook(&id).unwrap().name));
            }
            Op::MoveSection { id, notebook, parent, index } => {
                let ws = self.reach_live(Section, &id, me, true)?;
                let to = self.reach_live(Notebook, &notebook, me, true)?;
                if let Some(p) = &parent {
                    self.reach_live(Section, p, me, false)?;
                    if self.subtree(&id).contains(p) {
                        return Err(CoreError::invalid("A section can't move into itself"));
                    }
                    if self.section(p).is_some_and(|s| s.notebook_id != notebook) {
                        return Err(CoreError::invalid("The parent section is in another notebook"));
                    }
                }
                for s in self.subtree(&id) {
                    self.section_mut(&s).notebook_id = notebook.clone();
                }
                self.section_mut(&id).parent_id = parent.clone();
                reorder(&mut self.sections, sec_key, |s| s.notebook_id == notebook && s.parent_id == parent, &id, index);
                let summary = format!("moved section {}", self.section(&id).unwrap().name);
                self.log(&to, me, "moved", "section", &id, summary.clone());
                if ws != to {
                    self.log(&ws, me, "moved", "section", &id, summary);
                }
            }
            Op::MovePage { id, section, index } => {
                let ws = self.reach_live(Page, &id, me, true)?;
                let section = section.unwrap_or_else(|| self.page(&id).unwrap().section_id.clone());
                let to = self.reach_live(Section, &section, me, true)?;
                self.page_mut(&id).section_id = section.clone();
                self.touch(&id);
                reorder(&mut self.pages, page_key, |p| p.section_id == section, &id, index);
                let summary = format!("moved page {}", self.page(&id).unwrap().title);
                self.log(&to, me, "moved", "page", &id, summary.clone());
                if ws != to {
                    self.log(&ws, me, "moved", "page", &id, summary);
                }
            }
            Op::Delete { kind, id } => {
                let ws = self.reach_live(kind, &id, me, true)?;
                let mark = Some(Trash { at: now(), by: me.into() });
                let name = match kind {
                    Notebook => {
                        let n = self.notebook_mut(&id);
                        n.trashed = mark;
                        n.name.clone()
                    }
                    Section => {
                        let s = self.section_mut(&id);
                        s.trashed = mark;
                        s.name.clone()
                    }
                    Page => {
                        let p = self.page_mut(&id);
                        p.trashed = mark;
                        p.title.clone()
                    }
                };
                let what = format!("{kind:?}").to_lowercase();
                self.log(&ws, me, "deleted", &what, &id, format!("moved {what} {name} to the trash"));
            }
        }
        Ok(())
    }

    /// The live tree of workspace `ws` as `user` sees it.
    pub fn tree(&self, ws: &str, user: &str) -> TreeOut {
        let mut nbs: Vec<&Notebook> = (self.notebooks.iter())
            .filter(|n| n.workspace_id == ws && n.trashed.is_none() && self.visible(n, user))
            .collect();
        nbs.sort_by(|a, b| a.position.total_cmp(&b.position));
        let mut secs: Vec<&Section> = (self.sections.iter())
            .filter(|s| nbs.iter().any(|n| n.id == s.notebook_id) && self.section_live(&s.id))
            .collect();
        secs.sort_by(|a, b| a.position.total_cmp(&b.position));
        let mut pages: Vec<&Page> = (self.pages.iter())
            .filter(|p| p.trashed.is_none() && secs.iter().any(|s| s.id == p.section_id))
            .collect();
        pages.sort_by(|a, b| a.position.total_cmp(&b.position));
        TreeOut {
            notebooks: (nbs.iter())
                .map(|n| NotebookOut { id: n.id.clone(), name: n.name.clone(), color: n.color.clone(), visibility: n.visibility.clone(), position: n.position })
                .collect(),
            sections: secs.iter().map(|s| section_out(s)).collect(),
            pages: pages.iter().map(|p| page_meta(p)).collect(),
        }
    }

    /// The tree and its workspace's entry for the account tree.
    pub fn tree_workspace(&self, ws: &str, user: &str, default: Option<&str>) -> (TreeWorkspace, TreeOut) {
        let tree = self.tree(ws, user);
        let w = self.workspace(ws).cloned().unwrap_or_default();
        let role = self.role(ws, user).unwrap_or_default();
        let notebooks = (tree.notebooks.iter()).filter_map(|n| self.notebook(&n.id)).map(|n| TreeNotebook {
            id: n.id.clone(),
            workspace_id: n.workspace_id.clone(),
            name: n.name.clone(),
            color: n.color.clone(),
            visibility: n.visibility.clone(),
            created_by: n.created_by.clone(),
            position: n.position,
            my_role: match () {
                _ if n.created_by == user || is_admin(&role) => GrantRole::Manage,
                _ if role == "viewer" => GrantRole::View,
                _ => self.grant_of(n, user).filter(|_| n.visibility == "private").unwrap_or(GrantRole::Edit),
            },
            only_me: n.visibility == "private" && n.grants.is_empty(),
        });
        let others = (self.notebooks.iter())
            .filter(|n| is_admin(&role) && n.workspace_id == ws && n.trashed.is_none() && !self.visible(n, user))
            .map(|n| OtherNotebook {
                id: n.id.clone(),
                workspace_id: ws.into(),
                name: n.name.clone(),
                color: n.color.clone(),
                created_by: n.created_by.clone(),
                created_by_name: None,
            });
        let tw = TreeWorkspace {
            id: w.id,
            name: w.name,
            role: role.clone(),
            created_at: w.created_at,
            is_default: default == Some(ws),
            notebooks: notebooks.collect(),
            other_notebooks: others.collect(),
        };
        (tw, tree)
    }

    pub fn account_tree(&self, user: &str) -> AccountTree {
        let default = self.default_of(user);
        let mut out = AccountTree { unified: true, default_workspace_id: default.clone(), ..Default::default() };
        for w in self.mine(user) {
            let (tw, tree) = self.tree_workspace(&w.id, user, default.as_deref());
            out.workspaces.push(tw);
            out.sections.extend(tree.sections);
            out.pages.extend(tree.pages);
        }
        out
    }

    /// Counts of (pages, sections) under a node.
    fn contents(&self, kind: TrashKind, id: &str) -> (u32, u32) {
        let secs: Vec<String> = match kind {
            TrashKind::Page => return (0, 0),
            TrashKind::Section => self.subtree(id),
            TrashKind::Notebook => self.sections.iter().filter(|s| s.notebook_id == id).map(|s| s.id.clone()).collect(),
        };
        let pages = self.pages.iter().filter(|p| secs.contains(&p.section_id)).count() as u32;
        let subs = secs.len() as u32 - (kind == TrashKind::Section) as u32;
        (pages, subs)
    }

    /// Every trashed node of `ws` that `user` sees, newest first.
    pub fn trash(&self, ws: &str, user: &str) -> Vec<TrashEntry> {
        let mut out = Vec::new();
        let mut add = |kind: TrashKind, id: &str, name: &str, icon: Option<String>, t: &Trash, path: String| {
            let (pages, sections) = self.contents(kind, id);
            out.push(TrashEntry {
                kind,
                id: id.into(),
                name: name.into(),
                icon,
                deleted_at: t.at.clone(),
                deleted_by: Some(t.by.clone()),
                deleted_by_name: None,
                expires_at: crate::store::iso(ms_of(&t.at) + 60 * 86_400_000),
                days_left: days_left(&t.at),
                path,
                pages,
                sections,
            });
        };
        let seen = |kind, id: &str| self.ws_of(kind, id) == ws && self.reach(kind, id, user, false).is_ok();
        for n in self.notebooks.iter().filter(|n| seen(TrashKind::Notebook, &n.id)) {
            if let Some(t) = &n.trashed {
                add(TrashKind::Notebook, &n.id, &n.name, None, t, String::new());
            }
        }
        for s in self.sections.iter().filter(|s| seen(TrashKind::Section, &s.id)) {
            if let Some(t) = &s.trashed {
                let path = s.parent_id.as_deref().map_or_else(|| self.notebook(&s.notebook_id).unwrap().name.clone(), |p| self.path(p));
                add(TrashKind::Section, &s.id, &s.name, None, t, path);
            }
        }
        for p in self.pages.iter().filter(|p| seen(TrashKind::Page, &p.id)) {
            if let Some(t) = &p.trashed {
                add(TrashKind::Page, &p.id, &p.title, p.icon.clone(), t, self.path(&p.section_id));
            }
        }
        out.sort_by(|a, b| b.deleted_at.cmp(&a.deleted_at));
        out
    }

    /// The trashed node `id` of kind `kind` in `ws`, or not_found.
    fn trashed(&self, ws: &str, kind: TrashKind, id: &str, user: &str) -> Result<(), CoreError> {
        let marked = match kind {
            TrashKind::Notebook => self.notebook(id).is_some_and(|n| n.trashed.is_some()),
            TrashKind::Section => self.section(id).is_some_and(|n| n.trashed.is_some()),
            TrashKind::Page => self.page(id).is_some_and(|n| n.trashed.is_some()),
        };
        if !marked || self.ws_of(kind, id) != ws {
            return Err(CoreError::not_found("Trash item"));
        }
        self.reach(kind, id, user, true).map(|_| ())
    }

    pub fn delete_forever(&mut self, ws: &str, kind: TrashKind, id: &str, user: &str) -> Result<(), CoreError> {
        self.trashed(ws, kind, id, user)?;
        match kind {
            TrashKind::Notebook => self.remove_notebook(id),
            TrashKind::Section => self.remove_section(id),
            TrashKind::Page => self.pages.retain(|p| p.id != id),
        }
        Ok(())
    }

    /// Takes a node out of the trash: back in place, or (its place gone) into the workspace's first
    /// notebook or section, whose name is returned.
    pub fn restore(&mut self, ws: &str, kind: TrashKind, id: &str, user: &str) -> Result<Option<String>, CoreError> {
        self.trashed(ws, kind, id, user)?;
        let tree = self.tree(ws, user);
        let into = match kind {
            TrashKind::Notebook => {
                self.notebook_mut(id).trashed = None;
                None
            }
            TrashKind::Section => {
                let s = self.section(id).unwrap().clone();
                let home = self.notebook(&s.notebook_id).is_some_and(|n| n.trashed.is_none());
                let parent_ok = s.parent_id.as_deref().map_or(true, |p| self.section_live(p));
                let first = match home {
                    true => None,
                    false => Some(tree.notebooks.first().ok_or_else(|| CoreError::invalid("Make a notebook to restore this section into"))?),
                };
                let sec = self.section_mut(id);
                sec.trashed = None;
                match (first, parent_ok) {
                    (None, true) => None,
                    (None, false) => {
                        sec.parent_id = None;
                        Some(self.notebook(&s.notebook_id).unwrap().name.clone())
                    }
                    (Some(nb), _) => {
                        // Into the notebook first, out of the trashed one, so that the move finds it.
                        (sec.notebook_id, sec.parent_id) = (nb.id.clone(), None);
                        self.apply(user, &Op::MoveSection { id: id.into(), notebook: nb.id.clone(), parent: None, index: None })?;
                        Some(nb.name.clone())
                    }
                }
            }
            TrashKind::Page => {
                let section = self.page(id).unwrap().section_id.clone();
                if self.section_live(&section) {
                    self.page_mut(id).trashed = None;
                    None
                } else {
                    let sec = tree.sections.first().ok_or_else(|| CoreError::invalid("Make a section to restore this page into"))?;
                    // Into the section first, out of the trashed one, so that the move finds it.
                    let p = self.page_mut(id);
                    (p.trashed, p.section_id) = (None, sec.id.clone());
                    self.apply(user, &Op::MovePage { id: id.into(), section: Some(sec.id.clone()), index: None })?;
                    Some(sec.name.clone())
                }
            }
        };
        let what = format!("{kind:?}").to_lowercase();
        self.log(ws, user, "restored", &what, id, format!("restored {what} from the trash"));
        Ok(into)
    }

    /// Copies a section with its subsections and pages under `notebook` / `parent`; the copy's id.
    fn copy_section(&mut self, s: &mut Ids, id: &str, notebook: &str, parent: Option<String>, name: String) -> String {
        let src = self.section(id).unwrap().clone();
        let new = s.id("sec");
        self.sections.push(Section { id: new.clone(), notebook_id: notebook.into(), parent_id: parent.clone(), name, trashed: None, ..src });
        reorder(&mut self.sections, sec_key, |x| x.notebook_id == notebook && x.parent_id == parent, &new, None);
        let pages: Vec<Page> = self.pages.iter().filter(|p| p.section_id == id && p.trashed.is_none()).cloned().collect();
        for p in pages {
            let copy = s.id("pg");
            s.1.push((p.id.clone(), copy.clone()));
            self.pages.push(Page { id: copy, section_id: new.clone(), updated_at: now(), ..p });
        }
        let kids: Vec<Section> = self.sections.iter().filter(|k| k.parent_id.as_deref() == Some(id) && k.trashed.is_none()).cloned().collect();
        for k in kids {
            self.copy_section(s, &k.id, notebook, Some(new.clone()), k.name.clone());
        }
        new
    }
}

/// Id source for copies made while the tree is borrowed apart from the service, and the (page,
/// copy) pairs made.
struct Ids<'a>(&'a mut u64, Vec<(String, String)>);
impl Ids<'_> {
    fn id(&mut self, prefix: &str) -> String {
        *self.0 += 1;
        format!("{prefix}_{:x}{:04x}", crate::store::now_ms(), *self.0)
    }
}

pub fn section_out(s: &Section) -> SectionOut {
    SectionOut { id: s.id.clone(), notebook_id: s.notebook_id.clone(), parent_id: s.parent_id.clone(), name: s.name.clone(), color: s.color.clone(), position: s.position }
}

pub fn page_meta(p: &Page) -> PageMeta {
    PageMeta { id: p.id.clone(), section_id: p.section_id.clone(), title: p.title.clone(), icon: p.icon.clone(), position: p.position, updated_at: p.updated_at.clone(), locked: p.locked_by.is_some() }
}

impl Service {
    /// Applies a change online (the id of a created node is made beforehand by the caller).
    pub fn apply(&mut self, me: &str, op: &Op) -> Result<(), CoreError> {
        self.notes.apply(me, op)
    }

    pub fn copy_page(&mut self, me: &str, id: &str, section: Option<String>, title: Option<String>) -> Result<String, CoreError> {
        let ws = self.notes.reach_live(TrashKind::Page, id, me, false)?;
        let src = self.notes.page(id).unwrap().clone();
        let section = section.unwrap_or(src.section_id.clone());
        self.notes.reach_live(TrashKind::Section, &section, me, true)?;
        let new = self.new_id("pg");
        let title = title.unwrap_or_else(|| format!("{} (copy)", src.title));
        self.notes.pages.push(Page { id: new.clone(), section_id: section.clone(), title: title.clone(), created_by: me.into(), updated_at: now(), trashed: None, ..src });
        // Right after the source: the count of live pages up to it.
        let upto = self.notes.pages.iter().filter(|p| p.section_id == section && p.trashed.is_none() && p.id != new && p.position <= src.position);
        let after = (src.section_id == section).then(|| upto.count() as u32);
        reorder(&mut self.notes.pages, page_key, |p| p.section_id == section, &new, after);
        crate::pages::copy_content(self, id, &new);
        self.notes.log(&ws, me, "copied", "page", &new, format!("copied page {title}"));
        Ok(new)
    }

    pub fn copy_section(&mut self, me: &str, id: &str, notebook: Option<String>, name: Option<String>) -> Result<String, CoreError> {
        let ws = self.notes.reach_live(TrashKind::Section, id, me, false)?;
        let src = self.notes.section(id).unwrap().clone();
        let (notebook, parent) = match notebook {
            Some(nb) if nb != src.notebook_id => (nb, None),
            _ => (src.notebook_id.clone(), src.parent_id.clone()),
        };
        self.notes.reach_live(TrashKind::Notebook, &notebook, me, true)?;
        let name = name.unwrap_or_else(|| format!("{} (copy)", src.name));
        let mut ids = Ids(&mut self.next_id, Vec::new());
        let new = self.notes.copy_section(&mut ids, id, &notebook, parent, name.clone());
        for (from, to) in std::mem::take(&mut ids.1) {
            crate::pages::copy_content(self, &from, &to);
        }
        self.notes.log(&ws, me, "copied", "section", &new, format!("copied section {name}"));
        Ok(new)
    }

    pub fn set_field(&mut self, me: &str, kind: TrashKind, id: &str, f: impl FnOnce(&mut Notes, &str)) -> Result<(), CoreError> {
        self.notes.reach_live(kind, id, me, true)?;
        f(&mut self.notes, id);
        Ok(())
    }
}

// ---- exports ----

export!(fn uniffi_nv_core_fn_method_core_tree(core: &Core, workspace_id: RustBuffer) -> RustBuffer {
    let me = core.online()?;
    let ws = arg_str(workspace_id);
    core.with_service(|s| {
        s.notes.member(&ws, &me)?;
        Ok(ret(&s.notes.tree(&ws, &me)))
    })
});

export!(fn uniffi_nv_core_fn_method_core_cached_tree(core: &Core, workspace_id: RustBuffer) -> RustBuffer {
    let ws = arg_str(workspace_id);
    let Some(me) = core.cache_user() else { return Ok(ret(&None::<TreeOut>)) };
    let notes = core.local_notes(&me);
    Ok(ret(&notes.role(&ws, &me).map(|_| notes.tree(&ws, &me))))
});

export!(fn uniffi_nv_core_fn_method_core_cached_account_tree(core: &Core) -> RustBuffer {
    let Some(me) = core.cache_user() else { return Ok(ret(&None::<AccountTree>)) };
    let mut tree = core.local_notes(&me).account_tree(&me);
    core.with_service(|s| {
        for n in tree.workspaces.iter_mut().flat_map(|w| w.other_notebooks.iter_mut()) {
            n.created_by_name = s.account(&n.created_by).map(|a| a.user.name.clone());
        }
    });
    Ok(ret(&Some(tree)))
});

export!(fn uniffi_nv_core_fn_method_core_queue_create_notebook(core: &Core, workspace_id: RustBuffer, name: RustBuffer, color: RustBuffer, visibility: RustBuffer) -> RustBuffer {
    let id = core.with_service(|s| s.new_id("nb"));
    let op = Op::CreateNotebook { id, ws: arg_str(workspace_id), name: arg_str(name), color: arg_str(color), visibility: arg_str(visibility) };
    Ok(ret_str(&core.queue(op)?))
});

export!(fn uniffi_nv_core_fn_method_core_queue_create_section(core: &Core, notebook_id: RustBuffer, parent_id: RustBuffer, name: RustBuffer, color: RustBuffer) -> RustBuffer {
    let id = core.with_service(|s| s.new_id("sec"));
    let op = Op::CreateSection { id, notebook: arg_str(notebook_id), parent: arg_opt_str(parent_id), name: arg_str(name), color: arg_str(color) };
    Ok(ret_str(&core.queue(op)?))
});

export!(fn uniffi_nv_core_fn_method_core_queue_create_page(core: &Core, section_id: RustBuffer, title: RustBuffer) -> RustBuffer {
    let id = core.with_service(|s| s.new_id("pg"));
    Ok(ret_str(&core.queue(Op::CreatePage { id, section: arg_str(section_id), title: arg_str(title) })?))
});

macro_rules! queue_void {
    ($name:ident($($a:ident),*) => $op:expr) => {
        export!(fn $name(core: &Core $(, $a: RustBuffer)*) -> () {
            core.queue($op).map(|_| ())
        });
    };
}
queue_void!(uniffi_nv_core_fn_method_core_queue_rename_notebook(id, name) => Op::Rename { kind: TrashKind::Notebook, id: arg_str(id), name: arg_str(name) });
queue_void!(uniffi_nv_core_fn_method_core_queue_rename_section(id, name) => Op::Rename { kind: TrashKind::Section, id: arg_str(id), name: arg_str(name) });
queue_void!(uniffi_nv_core_fn_method_core_queue_rename_page(id, title) => Op::Rename { kind: TrashKind::Page, id: arg_str(id), name: arg_str(title) });
queue_void!(uniffi_nv_core_fn_method_core_queue_move_notebook(id, index) => Op::MoveNotebook { id: arg_str(id), index: arg(index) });
queue_void!(uniffi_nv_core_fn_method_core_queue_move_section(id, notebook, parent, index) =>
    Op::MoveSection { id: arg_str(id), notebook: arg_str(notebook), parent: arg_opt_str(parent), index: arg(index) });
queue_void!(uniffi_nv_core_fn_method_core_queue_move_page(id, section, index) => Op::MovePage { id: arg_str(id), section: arg_opt_str(section), index: arg(index) });
queue_void!(uniffi_nv_core_fn_method_core_queue_delete_notebook(id) => Op::Delete { kind: TrashKind::Notebook, id: arg_str(id) });
queue_void!(uniffi_nv_core_fn_method_core_queue_delete_section(id) => Op::Delete { kind: TrashKind::Section, id: arg_str(id) });
queue_void!(uniffi_nv_core_fn_method_core_queue_delete_page(id) => Op::Delete { kind: TrashKind::Page, id: arg_str(id) });

export!(fn uniffi_nv_core_fn_method_core_set_notebook_color(core: &Core, notebook_id: RustBuffer, color: RustBuffer) -> () {
    let (me, id, color) = (core.online()?, arg_str(notebook_id), arg_str(color));
    core.with_service(|s| s.set_field(&me, TrashKind::Notebook, &id, |n, id| n.notebook_mut(id).color = color))
});

export!(fn uniffi_nv_core_fn_method_core_set_section_color(core: &Core, section_id: RustBuffer, color: RustBuffer) -> () {
    let (me, id, color) = (core.online()?, arg_str(section_id), arg_str(color));
    core.with_service(|s| s.set_field(&me, TrashKind::Section, &id, |n, id| n.section_mut(id).color = color))
});

export!(fn uniffi_nv_core_fn_method_core_set_page_icon(core: &Core, page_id: RustBuffer, icon: RustBuffer) -> () {
    let (me, id, icon) = (core.online()?, arg_str(page_id), arg_opt_str(icon).filter(|i| !i.is_empty()));
    core.with_service(|s| {
        s.set_field(&me, TrashKind::Page, &id, |n, id| {
            n.page_mut(id).icon = icon;
            n.touch(id);
        })
    })
});

// Returns how many of the workspace's members see the notebook now.
export!(fn uniffi_nv_core_fn_method_core_set_notebook_visibility(core: &Core, notebook_id: RustBuffer, visibility: RustBuffer) -> u32 {
    let (me, id, vis) = (core.online()?, arg_str(notebook_id), arg_str(visibility));
    check_visibility(&vis)?;
    core.with_service(|s| {
        let ws = s.notes.reach_live(TrashKind::Notebook, &id, &me, true)?;
        let nb = s.notes.notebook(&id).unwrap();
        if nb.created_by != me && !is_admin(&s.notes.member(&ws, &me)?) {
            return Err(CoreError::forbidden("Only the notebook's creator or an admin can change who sees it"));
        }
        s.notes.notebook_mut(&id).visibility = vis;
        let nb = s.notes.notebook(&id).unwrap();
        Ok(s.notes.workspace(&ws).unwrap().members.iter().filter(|m| s.notes.visible(nb, &m.user)).count() as u32)
    })
});

export!(fn uniffi_nv_core_fn_method_core_copy_page(core: &Core, page_id: RustBuffer, section_id: RustBuffer, title: RustBuffer) -> RustBuffer {
    let me = core.online()?;
    let (id, section, title) = (arg_str(page_id), arg_opt_str(section_id), arg_opt_str(title));
    Ok(ret_str(&core.with_service(|s| s.copy_page(&me, &id, section, title))?))
});

export!(fn uniffi_nv_core_fn_method_core_copy_section(core: &Core, section_id: RustBuffer, notebook_id: RustBuffer, name: RustBuffer) -> RustBuffer {
    let me = core.online()?;
    let (id, notebook, name) = (arg_str(section_id), arg_opt_str(notebook_id), arg_opt_str(name));
    Ok(ret_str(&core.with_service(|s| s.copy_section(&me, &id, notebook, name))?))
});

/// Makes a page, filled from a template ("default": the section's default template) when given; an
/// untitled page takes the template's name.
fn create_page(core: &Core, section: String, title: Option<String>, template: Option<String>) -> Result<String, CoreError> {
    let me = core.online()?;
    core.with_service(|s| {
        let content = match template {
            Some(t) => crate::templates::content_for(s, &section, &t)?,
            None => None,
        };
        let title = title.or_else(|| content.as_ref().map(|c| c.0.clone())).unwrap_or_default();
        let id = s.new_id("pg");
        s.apply(&me, &Op::CreatePage { id: id.clone(), section, title })?;
        if let Some((_, doc)) = content {
            s.pages.insert(id.clone(), crate::pages::PageData { doc, versions: vec![] });
        }
        Ok(id)
    })
}

export!(fn uniffi_nv_core_fn_method_core_create_page(core: &Core, section_id: RustBuffer, title: RustBuffer) -> RustBuffer {
    Ok(ret_str(&create_page(core, arg_str(section_id), arg_opt_str(title), None)?))
});

// CreatedPage = { id, pending_template: Option<PendingTemplate> }: the page is made holding the
// template's content, so nothing is left pending.
export!(fn uniffi_nv_core_fn_method_core_create_page_from_template(core: &Core, section_id: RustBuffer, title: RustBuffer, template: RustBuffer) -> RustBuffer {
    let id = create_page(core, arg_str(section_id), arg_opt_str(title), arg_opt_str(template))?;
    Ok(ret(&(id, None::<(String, String)>)))
});

// ---- trash ----

/// Drops what has been in the trash for 60 days.
fn purge(notes: &mut Notes) {
    let old = |t: &Option<Trash>| t.as_ref().is_some_and(|t| days_left(&t.at) == 0);
    let nbs: Vec<String> = notes.notebooks.iter().filter(|n| old(&n.trashed)).map(|n| n.id.clone()).collect();
    nbs.iter().for_each(|n| notes.remove_notebook(n));
    let secs: Vec<String> = notes.sections.iter().filter(|n| old(&n.trashed)).map(|n| n.id.clone()).collect();
    secs.iter().for_each(|n| notes.remove_section(n));
    notes.pages.retain(|p| !old(&p.trashed));
}

export!(fn uniffi_nv_core_fn_method_core_trash(core: &Core, workspace_id: RustBuffer) -> RustBuffer {
    let (me, ws) = (core.online()?, arg_str(workspace_id));
    core.with_service(|s| {
        s.notes.member(&ws, &me)?;
        purge(&mut s.notes);
        crate::pages::drop_removed_pages(s);
        let mut list = s.notes.trash(&ws, &me);
        for e in list.iter_mut() {
            e.deleted_by_name = e.deleted_by.as_deref().and_then(|by| s.account(by)).map(|a| a.user.name.clone());
        }
        Ok(ret(&list))
    })
});

// TrashedPage = { id, title }: pages of the workspace that are in the trash (or inside something that is).
export!(fn uniffi_nv_core_fn_method_core_cached_trashed_pages(core: &Core, workspace_id: RustBuffer) -> RustBuffer {
    let ws = arg_str(workspace_id);
    let Some(me) = core.cache_user() else { return Ok(ret(&None::<Vec<(String, String)>>)) };
    let notes = core.local_notes(&me);
    let pages = notes.role(&ws, &me).map(|_| {
        (notes.pages.iter())
            .filter(|p| !notes.page_live(&p.id) && notes.ws_of(TrashKind::Page, &p.id) == ws && notes.reach(TrashKind::Page, &p.id, &me, false).is_ok())
            .map(|p| (p.id.clone(), p.title.clone()))
            .collect::<Vec<_>>()
    });
    Ok(ret(&pages))
});

export!(fn uniffi_nv_core_fn_method_core_restore_from_trash(core: &Core, workspace_id: RustBuffer, kind: RustBuffer, id: RustBuffer) -> RustBuffer {
    let (me, ws, kind, id) = (core.online()?, arg_str(workspace_id), arg::<TrashKind>(kind), arg_str(id));
    Ok(ret(&core.with_service(|s| s.notes.restore(&ws, kind, &id, &me))?))
});

export!(fn uniffi_nv_core_fn_method_core_delete_forever(core: &Core, workspace_id: RustBuffer, kind: RustBuffer, id: RustBuffer) -> () {
    let (me, ws, kind, id) = (core.online()?, arg_str(workspace_id), arg::<TrashKind>(kind), arg_str(id));
    core.with_service(|s| {
        s.notes.delete_forever(&ws, kind, &id, &me)?;
        crate::pages::drop_removed_pages(s);
        Ok(())
    })
});

export!(fn uniffi_nv_core_fn_method_core_empty_trash(core: &Core, workspace_id: RustBuffer) -> u32 {
    let (me, ws) = (core.online()?, arg_str(workspace_id));
    core.with_service(|s| {
        s.notes.editor(&ws, &me)?;
        let entries = s.notes.trash(&ws, &me);
        let n = entries.iter().filter(|e| s.notes.delete_forever(&ws, e.kind, &e.id, &me).is_ok()).count();
        crate::pages::drop_removed_pages(s);
        Ok(n as u32)
    })
});
