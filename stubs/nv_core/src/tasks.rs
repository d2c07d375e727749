// Tasks: tasks with their repeats and audiences, reminders, saved task views, tags and teams, and
// the page task hooks (`page_tasks`). Workspace membership is the workspaces module's; teams are
// kept beside it (`Service::notes.teams`) because notebook grants reach them too.

use crate::callbacks::{task_callbacks_out, TaskCallbacks};
use crate::ffi::{arg, arg_bool, arg_opt_str, arg_str, call, obj_in, ret, ret_buf, ret_str, CoreError, RustBuffer, RustCallStatus, Writer};
use crate::inbox::check_time;
use crate::recur::{check_rule, day_str, parse_day, step, TaskRecurrence};
use crate::store::{iso, now, now_ms, parse_iso, Core, Persist, Service};
use crate::tree::name_of;
use crate::workspace::with_me;
use std::sync::Arc;

persist_enum!(pub enum TaskAudience { Workspace, Team, Private });

/// A task as the service keeps it.
#[derive(Default, Clone)]
pub struct Task {
    pub id: String,
    pub workspace_id: String,
    pub title: String,
    pub description: String,
    pub done: bool,
    pub priority: u8,
    pub due_date: Option<String>,
    pub due_time: Option<String>,
    pub recurrence: Option<TaskRecurrence>,
    pub reminder_at: Option<String>,
    pub assignee_id: Option<String>,
    pub assigned_by: Option<String>,
    pub created_by: String,
    pub completed_by: Option<String>,
    pub page_id: Option<String>,
    pub parent_id: Option<String>,
    pub team_id: Option<String>,
    pub tag_ids: Vec<String>,
    pub completed_at: Option<String>,
    pub created_at: String,
    pub updated_at: String,
    pub audience: TaskAudience,
    /// Occurrences of a repeating task completed so far (for a rule's count).
    pub repeats_done: u32,
    pub deleted: bool,
}
persist!(Task {
    id, workspace_id, title, description, done, priority, due_date, due_time, recurrence, reminder_at, assignee_id,
    assigned_by, created_by, completed_by, page_id, parent_id, team_id, tag_ids, completed_at, created_at, updated_at,
    audience, repeats_done, deleted
});

/// ReminderSpec = At(iso instant) | Before(minutes before the due time)
#[derive(Clone, Debug, PartialEq)]
pub enum ReminderSpec {
    At(String),
    Before(u32),
}
impl Default for ReminderSpec {
    fn default() -> Self {
        ReminderSpec::Before(0)
    }
}
impl Persist for ReminderSpec {
    fn save(&self, w: &mut Writer) {
        match self {
            ReminderSpec::At(at) => w.i32(1).str(at),
            ReminderSpec::Before(m) => w.i32(2).u32(*m),
        };
    }
    fn load(r: &mut crate::ffi::Reader) -> Self {
        match r.i32() {
            1 => ReminderSpec::At(r.string()),
            2 => ReminderSpec::Before(r.u32()),
            t => panic!("bad ReminderSpec tag {t}"),
        }
    }
}

#[derive(Default, Clone)]
pub struct Reminder {
    pub id: String,
    pub task_id: String,
    pub spec: ReminderSpec,
    pub snoozed_until: Option<String>,
    pub last_fired_at: Option<String>,
}
persist!(Reminder { id, task_id, spec, snoozed_until, last_fired_at });

/// TaskViewInfo = { id, workspace_id, owner_id, shared, name, query_json, position, created_at }
#[derive(Default, Clone)]
pub struct TaskView {
    pub id: String,
    pub workspace_id: String,
    pub owner_id: String,
    pub shared: bool,
    pub name: String,
    pub query_json: String,
    pub position: f64,
    pub created_at: String,
}
persist!(TaskView { id, workspace_id, owner_id, shared, name, query_json, position, created_at });

#[derive(Default, Clone)]
pub struct Tag {
    pub id: String,
    pub workspace_id: String,
    pub name: String,
    pub color: String,
}
persist!(Tag { id, workspace_id, name, color });

/// TaskTeam = { id, name, color, parent_id?, member_ids } (the wire form; `Team` adds its workspace)
#[derive(Default, Clone)]
pub struct TaskTeam {
    pub id: String,
    pub name: String,
    pub color: String,
    pub parent_id: Option<String>,
    pub member_ids: Vec<String>,
}
persist!(TaskTeam { id, name, color, parent_id, member_ids });

#[derive(Default, Clone)]
pub struct Team {
    pub workspace_id: String,
    pub team: TaskTeam,
}
persist!(Team { workspace_id, team });

#[derive(Default)]
pub struct TaskStore {
    pub tasks: Vec<Task>,
    pub reminders: Vec<Reminder>,
    pub views: Vec<TaskView>,
    pub tags: Vec<Tag>,
}
persist!(TaskStore { tasks, reminders, views, tags });

/// NewTaskInput (wire order)
#[derive(Default)]
struct NewTaskInput {
    id: Option<String>,
    title: String,
    page_id: Option<String>,
    parent_id: Option<String>,
    done: bool,
    description: Option<String>,
    priority: Option<u8>,
    due_date: Option<String>,
    due_time: Option<String>,
    recurrence: Option<TaskRecurrence>,
    reminder_at: Option<String>,
    assignee_id: Option<String>,
    team_id: Option<String>,
    tag_ids: Option<Vec<String>>,
}
persist!(NewTaskInput {
    id, title, page_id, parent_id, done, description, priority, due_date, due_time, recurrence, reminder_at, assignee_id,
    team_id, tag_ids
});

/// TaskChanges (wire order): each optional value, then its clear flag where it has one.
#[derive(Default)]
struct TaskChanges {
    title: Option<String>,
    description: Option<String>,
    done: Option<bool>,
    priority: Option<u8>,
    due_date: Option<String>,
    clear_due_date: bool,
    due_time: Option<String>,
    clear_due_time: bool,
    recurrence: Option<TaskRecurrence>,
    clear_recurrence: bool,
    reminder_at: Option<String>,
    clear_reminder_at: bool,
    assignee_id: Option<String>,
    clear_assignee: bool,
    team_id: Option<String>,
    clear_team: bool,
    tag_ids: Option<Vec<String>>,
    page_id: Option<String>,
    clear_page: bool,
    parent_id: Option<String>,
    clear_parent: bool,
}
persist!(TaskChanges {
    title, description, done, priority, due_date, clear_due_date, due_time, clear_due_time, recurrence, clear_recurrence,
    reminder_at, clear_reminder_at, assignee_id, clear_assignee, team_id, clear_team, tag_ids, page_id, clear_page,
    parent_id, clear_parent
});

#[derive(Default)]
struct SnoozeResult {
    task_id: String,
    until: String,
}
persist!(SnoozeResult { task_id, until });

pub const COLORS: [&str; 8] = ["#ef4444", "#f59e0b", "#10b981", "#3b82f6", "#8b5cf6", "#ec4899", "#14b8a6", "#64748b"];

/// A tag or team colour, kept lower-case.
fn check_color(c: &str) -> Result<String, CoreError> {
    crate::settings::check_color(c).map(|_| c.to_lowercase())
}

fn check_day(d: &str) -> Result<(), CoreError> {
    parse_day(d).map(|_| ()).ok_or_else(|| CoreError::invalid(&format!("\"{d}\" is not a YYYY-MM-DD day")))
}

/// Normalises an instant to ISO UTC.
fn instant(s: &str) -> Result<String, CoreError> {
    parse_iso(s).map(iso).ok_or_else(|| CoreError::invalid(&format!("\"{s}\" is not a date and time")))
}

impl Service {
    pub fn team(&self, id: &str) -> Option<&Team> {
        self.notes.teams.iter().find(|t| t.team.id == id)
    }

    fn task_index(&self, id: &str) -> Result<usize, CoreError> {
        self.tasks.tasks.iter().position(|t| t.id == id && !t.deleted).ok_or_else(|| CoreError::not_found("Task"))
    }

    /// Whether `me` may see task `t`: a member of its workspace, within its audience or a reader of
    /// its page.
    pub fn task_visible(&self, t: &Task, me: &str) -> bool {
        let involved = t.created_by == me || t.assignee_id.as_deref() == Some(me);
        let in_team = t.team_id.as_deref().and_then(|id| self.team(id)).is_some_and(|tm| tm.team.member_ids.iter().any(|m| m == me));
        let reads_page = || t.page_id.as_deref().is_some_and(|p| self.page_for_reading(p, me).is_ok());
        !t.deleted
            && self.notes.role(&t.workspace_id, me).is_some()
            && (reads_page()
                || match t.audience {
                    TaskAudience::Workspace => true,
                    TaskAudience::Team => involved || in_team,
                    TaskAudience::Private => involved,
                })
    }

    /// The task at `id` for a caller who may change it (404 when unseen, 403 for viewers).
    fn task_for_edit(&mut self, id: &str, me: &str) -> Result<usize, CoreError> {
        let i = self.task_index(id)?;
        if !self.task_visible(&self.tasks.tasks[i], me) {
            return Err(CoreError::not_found("Task"));
        }
        match self.notes.role(&self.tasks.tasks[i].workspace_id, me).as_deref() {
            Some("viewer") => Err(CoreError::forbidden("Viewers can't change tasks")),
            _ => Ok(i),
        }
    }

    fn check_refs(&self, ws: &str, assignee: Option<&str>, team: Option<&str>, tags: Option<&[String]>) -> Result<(), CoreError> {
        if assignee.is_some_and(|a| self.notes.role(ws, a).is_none()) {
            return Err(CoreError::invalid("The assignee is not a member of this workspace"));
        }
        if team.is_some_and(|t| self.team(t).is_none_or(|t| t.workspace_id != ws)) {
            return Err(CoreError::not_found("Team"));
        }
        if tags.unwrap_or_default().iter().any(|id| !self.tasks.tags.iter().any(|t| &t.id == id && t.workspace_id == ws)) {
            return Err(CoreError::not_found("Tag"));
        }
        Ok(())
    }

    fn create_task(&mut self, me: &str, ws: &str, input: NewTaskInput, audience: TaskAudience) -> Result<Task, CoreError> {
        let role = self.notes.member(ws, me)?;
        if role == "viewer" {
            return Err(CoreError::forbidden("Viewers can't add tasks"));
        }
        let title = name_of(&input.title, "task")?;
        let assignee = input.assignee_id.filter(|a| !a.is_empty());
        let team = input.team_id.filter(|t| !t.is_empty());
        if audience == TaskAudience::Team && team.is_none() {
            return Err(CoreError::invalid("A team task needs a team"));
        }
        self.check_refs(ws, assignee.as_deref(), team.as_deref(), input.tag_ids.as_deref())?;
        let priority = input.priority.unwrap_or(4);
        if !(1..=4).contains(&priority) {
            return Err(CoreError::invalid("Priority runs from 1 (highest) to 4 (none)"));
        }
        input.due_date.as_deref().map(check_day).transpose()?;
        input.due_time.as_deref().map(check_time).transpose()?;
        input.recurrence.as_ref().map(check_rule).transpose()?;
        let reminder_at = input.reminder_at.as_deref().map(instant).transpose()?;
        if let Some(p) = &input.parent_id {
            let i = self.task_index(p)?;
            if self.tasks.tasks[i].workspace_id != ws {
                return Err(CoreError::invalid("A subtask stays in its parent's workspace"));
            }
        }
        let id = match input.id.filter(|i| !i.is_empty()) {
            // Creating a deleted task's id again brings it back as it was: an undone delete.
            Some(id) if self.tasks.tasks.iter().any(|t| t.id == id && !(t.deleted && t.workspace_id == ws)) => return Err(CoreError::server(409, "A task with this id exists", "conflict")),
            Some(id) if self.tasks.tasks.iter().any(|t| t.id == id) => return self.bring_back(&id, me),
            Some(id) => id,
            None => self.new_id("tsk"),
        };
        let stamp = now();
        let task = Task {
            id,
            workspace_id: ws.into(),
            title,
            description: input.description.unwrap_or_default(),
            done: input.done,
            priority,
            due_date: input.due_date,
            due_time: input.due_time,
            recurrence: input.recurrence,
            reminder_at,
            assigned_by: assignee.as_ref().filter(|a| *a != me).map(|_| me.to_string()),
            assignee_id: assignee,
            created_by: me.into(),
            completed_by: input.done.then(|| me.to_string()),
            page_id: input.page_id.filter(|p| !p.is_empty()),
            parent_id: input.parent_id,
            team_id: team,
            tag_ids: input.tag_ids.unwrap_or_default(),
            completed_at: input.done.then(|| stamp.clone()),
            created_at: stamp.clone(),
            updated_at: stamp,
            audience,
            ..Default::default()
        };
        self.tasks.tasks.push(task.clone());
        self.tell_assigned(self.tasks.tasks.len() - 1, me);
        Ok(task)
    }

    /// Undeletes task `id` for one who may change it.
    fn bring_back(&mut self, id: &str, me: &str) -> Result<Task, CoreError> {
        let i = self.tasks.tasks.iter().position(|t| t.id == id).ok_or_else(|| CoreError::not_found("Task"))?;
        self.tasks.tasks[i].deleted = false;
        if let Err(e) = self.task_for_edit(id, me) {
            self.tasks.tasks[i].deleted = true;
            return Err(e);
        }
        self.tasks.tasks[i].updated_at = now();
        Ok(self.tasks.tasks[i].clone())
    }

    /// Marks task `i` done or open; a repeating task completed moves on to its next date instead.
    fn set_done(&mut self, i: usize, done: bool, me: &str) {
        let t = &mut self.tasks.tasks[i];
        if done == t.done {
            return;
        }
        if let (true, Some(rule)) = (done, t.recurrence.clone()) {
            let today = now_ms().div_euclid(86_400_000);
            let base = match rule.basis.as_deref() {
                Some("completion") => Some(today),
                _ => t.due_date.as_deref().and_then(parse_day).or(Some(today)),
            };
            let more = rule.count.is_none_or(|c| t.repeats_done + 1 < c);
            if let Some(next) = base.and_then(|b| step(&rule, b)).filter(|_| more) {
                t.repeats_done += 1;
                t.due_date = Some(day_str(next));
                return;
            }
        }
        t.done = done;
        t.completed_at = done.then(now);
        t.completed_by = done.then(|| me.to_string());
    }

    fn update_task(&mut self, me: &str, id: &str, c: TaskChanges) -> Result<(), CoreError> {
        let i = self.task_for_edit(id, me)?;
        let ws = self.tasks.tasks[i].workspace_id.clone();
        let assignee = c.assignee_id.clone().filter(|a| !a.is_empty());
        self.check_refs(&ws, assignee.as_deref(), c.team_id.as_deref(), c.tag_ids.as_deref())?;
        let title = c.title.as_deref().map(|t| name_of(t, "task")).transpose()?;
        if c.priority.is_some_and(|p| !(1..=4).contains(&p)) {
            return Err(CoreError::invalid("Priority runs from 1 (highest) to 4 (none)"));
        }
        c.due_date.as_deref().map(check_day).transpose()?;
        c.due_time.as_deref().map(check_time).transpose()?;
        c.recurrence.as_ref().map(check_rule).transpose()?;
        let reminder_at = c.reminder_at.as_deref().map(instant).transpose()?;
        if c.parent_id.as_deref() == Some(id) {
            return Err(CoreError::invalid("A task can't be its own subtask"));
        }
        let t = &mut self.tasks.tasks[i];
        fn set<T>(field: &mut Option<T>, value: Option<T>, clear: bool) {
            match (value, clear) {
                (Some(v), _) => *field = Some(v),
                (None, true) => *field = None,
                _ => {}
            }
        }
        if let Some(title) = title {
            t.title = title;
        }
        if let Some(d) = c.description {
            t.description = d;
        }
        t.priority = c.priority.unwrap_or(t.priority);
        set(&mut t.due_date, c.due_date, c.clear_due_date);
        set(&mut t.due_time, c.due_time, c.clear_due_time);
        set(&mut t.recurrence, c.recurrence, c.clear_recurrence);
        set(&mut t.reminder_at, reminder_at, c.clear_reminder_at);
        let assigned = c.assignee_id.is_some() && t.assignee_id != assignee;
        if c.assignee_id.is_some() || c.clear_assignee {
            t.assigned_by = assignee.as_ref().filter(|a| *a != me).map(|_| me.to_string());
            t.assignee_id = assignee;
        }
        set(&mut t.team_id, c.team_id, c.clear_team);
        if t.team_id.is_none() && t.audience == TaskAudience::Team {
            t.audience = TaskAudience::Private;
        }
        if let Some(tags) = c.tag_ids {
            t.tag_ids = tags;
        }
        set(&mut t.page_id, c.page_id, c.clear_page);
        set(&mut t.parent_id, c.parent_id, c.clear_parent);
        t.updated_at = now();
        if let Some(done) = c.done {
            self.set_done(i, done, me);
        }
        if assigned {
            self.tell_assigned(i, me);
        }
        Ok(())
    }

    /// When reminder `r` goes off as seen at `seen`: its snooze while that is later, else its time.
    fn fire_time(&self, r: &Reminder, seen: i64) -> Option<i64> {
        let t = self.tasks.tasks.iter().find(|t| t.id == r.task_id).filter(|t| !t.done && !t.deleted)?;
        Some(match (&r.snoozed_until, &r.spec) {
            (Some(s), _) if parse_iso(s).is_some_and(|s| s > seen) => parse_iso(s)?,
            (_, ReminderSpec::At(at)) => parse_iso(at)?,
            (_, ReminderSpec::Before(m)) => {
                let due = parse_iso(&format!("{}T{}", t.due_date.as_deref()?, t.due_time.as_deref().unwrap_or("09:00")))?;
                due - *m as i64 * 60_000
            }
        })
    }

    fn next_fire(&self, r: &Reminder) -> Option<String> {
        let now = now_ms();
        self.fire_time(r, now).filter(|at| *at > now).map(iso)
    }

    /// Puts each reminder that fell due since it last went off in the inbox of its task's assignee
    /// (or, unassigned, its maker) when that is `me` (the stand-in's reminders go off as the inbox is read).
    pub fn fire_reminders(&mut self, me: &str) {
        let now = now_ms();
        for i in 0..self.tasks.reminders.len() {
            let r = &self.tasks.reminders[i];
            let last = r.last_fired_at.as_deref().and_then(parse_iso).unwrap_or(i64::MIN);
            let Some(t) = self.tasks.tasks.iter().find(|t| t.id == r.task_id) else { continue };
            if t.assignee_id.as_deref().unwrap_or(&t.created_by) != me || !self.fire_time(r, last).is_some_and(|at| at > last && at <= now) {
                continue;
            }
            let body = t.due_date.as_ref().map(|d| format!("Due {d}")).unwrap_or_default();
            let (title, ws, id) = (format!("Reminder: {}", t.title), t.workspace_id.clone(), t.id.clone());
            self.tasks.reminders[i].last_fired_at = Some(iso(now));
            self.notify(me, "reminder", &title, &body, Some(ws), None).task_id = Some(id);
        }
    }

    /// Tells task `i`'s assignee that `me` assigned it to them.
    fn tell_assigned(&mut self, i: usize, me: &str) {
        let t = &self.tasks.tasks[i];
        let (what, ws, id) = (format!("assigned you “{}”", t.title), t.workspace_id.clone(), t.id.clone());
        if let Some(n) = t.assignee_id.clone().and_then(|a| self.tell(&a, me, "assigned", &what, "", &ws)) {
            n.task_id = Some(id);
        }
    }

    fn reminder_out(&self, r: &Reminder) -> Vec<u8> {
        let mut w = Writer::new();
        w.str(&r.id).str(&r.task_id).put(&r.spec).put(&self.next_fire(r)).put(&r.last_fired_at);
        w.0
    }

    fn put_task(&self, w: &mut Writer, t: &Task) {
        let subs = self.tasks.tasks.iter().filter(|s| s.parent_id.as_deref() == Some(&t.id) && !s.deleted);
        let (done, total) = subs.fold((0u32, 0u32), |(d, n), s| (d + s.done as u32, n + 1));
        let checklist = (total > 0).then_some((done, total));
        w.str(&t.id).str(&t.workspace_id).str(&t.title).str(&t.description).bool(t.done).u8(t.priority);
        w.put(&t.due_date).put(&t.due_time).put(&t.assignee_id).put(&t.page_id).put(&t.parent_id).put(&t.tag_ids);
        w.put(&checklist.map(|c| c.0)).put(&checklist.map(|c| c.1)).put(&t.completed_at).str(&t.created_at).str(&t.updated_at);
        w.bool(false).put(&t.assigned_by).put(&None::<String>).bool(!t.description.is_empty());
    }

    fn put_detail(&self, w: &mut Writer, t: &Task) {
        let subs = self.tasks.tasks.iter().filter(|s| s.parent_id.as_deref() == Some(&t.id) && !s.deleted);
        let (done, total) = subs.fold((0u32, 0u32), |(d, n), s| (d + s.done as u32, n + 1));
        let checklist = (total > 0).then_some((done, total));
        w.str(&t.id).str(&t.workspace_id).str(&t.title).str(&t.description).bool(t.done).u8(t.priority);
        w.put(&t.due_date).put(&t.due_time).put(&t.recurrence).put(&t.reminder_at).put(&t.assignee_id).put(&t.assigned_by);
        w.str(&t.created_by).put(&t.completed_by).put(&t.page_id).put(&t.parent_id).put(&t.team_id).put(&t.tag_ids);
        w.put(&checklist.map(|c| c.0)).put(&checklist.map(|c| c.1)).put(&t.completed_at).str(&t.created_at).str(&t.updated_at);
        w.bool(false).put(&None::<String>).bool(!t.description.is_empty());
    }

    /// A task as the wire's TaskDetail.
    pub fn task_detail(&self, t: &Task) -> Vec<u8> {
        let mut w = Writer::new();
        self.put_detail(&mut w, t);
        w.0
    }

    /// The tasks of `ws` that `me` sees: open ones first, by due date, then priority.
    pub fn visible_tasks(&self, ws: &str, me: &str) -> Vec<&Task> {
        let mut v: Vec<&Task> = self.tasks.tasks.iter().filter(|t| t.workspace_id == ws && self.task_visible(t, me)).collect();
        v.sort_by_key(|t| (t.done, t.due_date.is_none(), t.due_date.clone(), t.priority, t.created_at.clone()));
        v
    }

    fn tasks_buf(&self, ws: &str, me: &str, detail: bool) -> Writer {
        let list = self.visible_tasks(ws, me);
        let mut w = Writer::new();
        w.i32(list.len() as i32);
        for t in list {
            if detail { self.put_detail(&mut w, t) } else { self.put_task(&mut w, t) }
        }
        w
    }

    fn one(&self, i: usize, detail: bool) -> RustBuffer {
        let mut w = Writer::new();
        if detail { self.put_detail(&mut w, &self.tasks.tasks[i]) } else { self.put_task(&mut w, &self.tasks.tasks[i]) }
        ret_buf(w)
    }
}

// ---- tasks ----

fn create(core: &Core, ws: RustBuffer, input: RustBuffer, audience: TaskAudience) -> Result<RustBuffer, CoreError> {
    let (ws, input) = (arg_str(ws), arg::<NewTaskInput>(input));
    with_me(core, |s, me| {
        let t = s.create_task(me, &ws, input, audience)?;
        let i = s.task_index(&t.id)?;
        Ok(s.one(i, false))
    })
}

export!(fn uniffi_nv_core_fn_method_core_tasks(core: &Core, workspace_id: RustBuffer) -> RustBuffer {
    let ws = arg_str(workspace_id);
    with_me(core, |s, me| s.notes.member(&ws, me).map(|_| ret_buf(s.tasks_buf(&ws, me, false))))
});

export!(fn uniffi_nv_core_fn_method_core_task_details(core: &Core, workspace_id: RustBuffer) -> RustBuffer {
    let ws = arg_str(workspace_id);
    with_me(core, |s, me| s.notes.member(&ws, me).map(|_| ret_buf(s.tasks_buf(&ws, me, true))))
});

// Cached reads answer None instead of failing (signed out, or not a member).
export!(fn uniffi_nv_core_fn_method_core_cached_tasks(core: &Core, workspace_id: RustBuffer) -> RustBuffer {
    let ws = arg_str(workspace_id);
    let list = with_me(core, |s, me| s.notes.member(&ws, me).map(|_| s.tasks_buf(&ws, me, false).0)).ok();
    let mut w = Writer::new();
    match list {
        Some(l) => w.u8(1).0.extend(l),
        None => drop(w.u8(0)),
    }
    Ok(ret_buf(w))
});

export!(fn uniffi_nv_core_fn_method_core_cached_task_detail(core: &Core, task_id: RustBuffer) -> RustBuffer {
    let id = arg_str(task_id);
    let found = with_me(core, |s, me| {
        let i = s.task_index(&id)?;
        Ok(s.task_visible(&s.tasks.tasks[i], me).then(|| s.one(i, true).into_vec()))
    });
    let mut w = Writer::new();
    match found.ok().flatten() {
        Some(b) => w.u8(1).0.extend(b),
        None => drop(w.u8(0)),
    }
    Ok(ret_buf(w))
});

export!(fn uniffi_nv_core_fn_method_core_create_task_with(core: &Core, workspace_id: RustBuffer, task: RustBuffer) -> RustBuffer {
    create(core, workspace_id, task, TaskAudience::Workspace)
});

export!(fn uniffi_nv_core_fn_method_core_create_task_with_audience(core: &Core, workspace_id: RustBuffer, task: RustBuffer, audience: RustBuffer) -> RustBuffer {
    create(core, workspace_id, task, arg(audience))
});

export!(fn uniffi_nv_core_fn_method_core_update_task(core: &Core, task_id: RustBuffer, changes: RustBuffer) -> RustBuffer {
    let (id, changes) = (arg_str(task_id), arg::<TaskChanges>(changes));
    with_me(core, |s, me| {
        s.update_task(me, &id, changes)?;
        Ok(s.one(s.task_index(&id)?, true))
    })
});

export!(fn uniffi_nv_core_fn_method_core_delete_task(core: &Core, task_id: RustBuffer) -> () {
    let id = arg_str(task_id);
    with_me(core, |s, me| {
        s.task_for_edit(&id, me)?;
        // Its subtasks go with it, and theirs.
        let mut gone = vec![id];
        while let Some(t) = s.tasks.tasks.iter_mut().find(|t| !t.deleted && gone.iter().any(|g| *g == t.id || t.parent_id.as_ref() == Some(g))) {
            t.deleted = true;
            t.updated_at = now();
            gone.push(t.id.clone());
        }
        Ok(())
    })
});

export!(fn uniffi_nv_core_fn_method_core_task_notes(core: &Core, task_id: RustBuffer) -> RustBuffer {
    let id = arg_str(task_id);
    with_me(core, |s, me| {
        let t = &s.tasks.tasks[s.task_index(&id)?];
        match s.task_visible(t, me) {
            true => Ok(ret_str(&t.description)),
            false => Err(CoreError::not_found("Task")),
        }
    })
});

// ---- page task hooks ----

/// The tasks of one page (or the workspace's loose tasks) as the editor's TaskCallbacks.
struct PageTasks {
    core: Arc<Core>,
    workspace_id: String,
    page_id: Option<String>,
}

impl PageTasks {
    fn run<R: Default>(&self, f: impl FnOnce(&mut Service, &str) -> Result<R, CoreError>) -> R {
        with_me(&self.core, f).unwrap_or_else(|e| {
            eprintln!("nv_core: page task hook failed: {e:?}");
            R::default()
        })
    }
}

impl TaskCallbacks for PageTasks {
    fn new_id(&self) -> Option<String> {
        self.run(|s, _| Ok(Some(s.new_id("tsk"))))
    }
    fn create(&self, id: &str, title: &str, done: bool) {
        let input = NewTaskInput { id: Some(id.into()), title: title.into(), done, page_id: self.page_id.clone(), ..Default::default() };
        self.run(|s, me| s.create_task(me, &self.workspace_id, input, TaskAudience::Workspace).map(drop));
    }
    fn delete(&self, id: &str) {
        self.run(|s, me| s.task_for_edit(id, me).map(|i| s.tasks.tasks[i].deleted = true));
    }
    fn restore(&self, id: &str) -> bool {
        self.run(|s, me| {
            let i = s.tasks.tasks.iter().position(|t| t.id == id && t.deleted && t.workspace_id == self.workspace_id);
            let i = i.ok_or_else(|| CoreError::not_found("Deleted task"))?;
            s.tasks.tasks[i].deleted = false;
            let ok = s.task_visible(&s.tasks.tasks[i], me);
            s.tasks.tasks[i].deleted = !ok;
            Ok(ok)
        })
    }
    fn title(&self, id: &str) -> Option<String> {
        self.run(|s, me| {
            let t = &s.tasks.tasks[s.task_index(id)?];
            Ok(s.task_visible(t, me).then(|| t.title.clone()))
        })
    }
    fn set_title(&self, id: &str, title: &str) {
        let changes = TaskChanges { title: Some(title.into()), ..Default::default() };
        self.run(|s, me| s.update_task(me, id, changes));
    }
}

/// Written out (not with export!) because the hooks keep the Core itself.
#[no_mangle]
pub extern "C" fn uniffi_nv_core_fn_method_core_page_tasks(handle: u64, workspace_id: RustBuffer, page_id: RustBuffer, st: &mut RustCallStatus) -> u64 {
    call(st, move || {
        let core = obj_in::<Core>(handle);
        let hooks = PageTasks { core, workspace_id: arg_str(workspace_id), page_id: arg_opt_str(page_id) };
        Ok::<u64, CoreError>(task_callbacks_out(Arc::new(hooks)))
    })
}

// ---- reminders ----

export!(fn uniffi_nv_core_fn_method_core_task_reminders(core: &Core, task_id: RustBuffer) -> RustBuffer {
    let id = arg_str(task_id);
    with_me(core, |s, me| {
        let i = s.task_index(&id)?;
        if !s.task_visible(&s.tasks.tasks[i], me) {
            return Err(CoreError::not_found("Task"));
        }
        let list: Vec<&Reminder> = s.tasks.reminders.iter().filter(|r| r.task_id == id).collect();
        let mut w = Writer::new();
        w.i32(list.len() as i32);
        list.iter().for_each(|r| w.0.extend(s.reminder_out(r)));
        Ok(ret_buf(w))
    })
});

export!(fn uniffi_nv_core_fn_method_core_add_reminder(core: &Core, task_id: RustBuffer, spec: RustBuffer) -> RustBuffer {
    let (id, spec) = (arg_str(task_id), arg::<ReminderSpec>(spec));
    with_me(core, |s, me| {
        s.task_for_edit(&id, me)?;
        let spec = match spec {
            ReminderSpec::At(at) => ReminderSpec::At(instant(&at)?),
            ReminderSpec::Before(m) if m > 60 * 24 * 60 => return Err(CoreError::invalid("A reminder can be at most 60 days before")),
            before => before,
        };
        if s.tasks.reminders.iter().any(|r| r.task_id == id && r.spec == spec) {
            return Err(CoreError::server(409, "This task already has that reminder", "conflict"));
        }
        let r = Reminder { id: s.new_id("rem"), task_id: id, spec, ..Default::default() };
        s.tasks.reminders.push(r.clone());
        Ok(RustBuffer::from_vec(s.reminder_out(&r)))
    })
});

export!(fn uniffi_nv_core_fn_method_core_delete_reminder(core: &Core, reminder_id: RustBuffer) -> () {
    let id = arg_str(reminder_id);
    with_me(core, |s, me| {
        let r = s.tasks.reminders.iter().find(|r| r.id == id).ok_or_else(|| CoreError::not_found("Reminder"))?;
        let task = r.task_id.clone();
        s.task_for_edit(&task, me)?;
        s.tasks.reminders.retain(|r| r.id != id);
        Ok(())
    })
});

// The snooze token a reminder's notification carries is the reminder's id; it needs no session.
export!(fn uniffi_nv_core_fn_method_core_snooze_reminder(core: &Core, snooze_token: RustBuffer, option: RustBuffer) -> RustBuffer {
    let (token, option) = (arg_str(snooze_token), arg_str(option));
    let now = now_ms();
    let until = match option.as_str() {
        "10m" => now + 10 * 60_000,
        "1h" => now + 3_600_000,
        "tomorrow" => (now.div_euclid(86_400_000) + 1) * 86_400_000 + 9 * 3_600_000,
        o => return Err(CoreError::invalid(&format!("Unknown snooze option \"{o}\""))),
    };
    core.with_service(|s| {
        let r = s.tasks.reminders.iter_mut().find(|r| r.id == token).ok_or_else(|| CoreError::not_found("Reminder"))?;
        r.snoozed_until = Some(iso(until));
        Ok(ret(&SnoozeResult { task_id: r.task_id.clone(), until: iso(until) }))
    })
});

// ---- task views ----

fn view_for_owner(s: &mut Service, id: &str, me: &str) -> Result<usize, CoreError> {
    let i = s.tasks.views.iter().position(|v| v.id == id).ok_or_else(|| CoreError::not_found("Task view"))?;
    let v = &s.tasks.views[i];
    match (v.owner_id == me, v.shared && s.notes.role(&v.workspace_id, me).is_some()) {
        (true, _) => Ok(i),
        (false, true) => Err(CoreError::forbidden("Only the view's owner can change it")),
        _ => Err(CoreError::not_found("Task view")),
    }
}

fn check_query(q: &str) -> Result<(), CoreError> {
    let q = q.trim();
    match q.starts_with('{') && q.ends_with('}') {
        true => Ok(()),
        false => Err(CoreError::invalid("A view's query is a JSON object")),
    }
}

export!(fn uniffi_nv_core_fn_method_core_task_views(core: &Core, workspace_id: RustBuffer) -> RustBuffer {
    let ws = arg_str(workspace_id);
    with_me(core, |s, me| {
        s.notes.member(&ws, me)?;
        let mut v: Vec<TaskView> = (s.tasks.views.iter().filter(|v| v.workspace_id == ws && (v.shared || v.owner_id == me))).cloned().collect();
        v.sort_by(|a, b| a.position.total_cmp(&b.position));
        Ok(ret(&v))
    })
});

export!(fn uniffi_nv_core_fn_method_core_create_task_view(core: &Core, workspace_id: RustBuffer, name: RustBuffer, query_json: RustBuffer, shared: i8) -> RustBuffer {
    let (ws, name, query) = (arg_str(workspace_id), name_of(&arg_str(name), "view")?, arg_str(query_json));
    check_query(&query)?;
    with_me(core, |s, me| {
        s.notes.member(&ws, me)?;
        let position = s.tasks.views.iter().filter(|v| v.workspace_id == ws).map(|v| v.position).fold(0.0, f64::max) + 1.0;
        let v = TaskView { id: s.new_id("tv"), workspace_id: ws, owner_id: me.into(), shared: arg_bool(shared), name, query_json: query, position, created_at: now() };
        s.tasks.views.push(v.clone());
        Ok(ret(&v))
    })
});

export!(fn uniffi_nv_core_fn_method_core_update_task_view(core: &Core, id: RustBuffer, name: RustBuffer, query_json: RustBuffer, shared: RustBuffer, position: RustBuffer) -> RustBuffer {
    let (id, name, query) = (arg_str(id), arg_opt_str(name), arg_opt_str(query_json));
    let (shared, position) = (arg::<Option<bool>>(shared), arg::<Option<f64>>(position));
    let name = name.map(|n| name_of(&n, "view")).transpose()?;
    query.as_deref().map(check_query).transpose()?;
    with_me(core, |s, me| {
        let i = view_for_owner(s, &id, me)?;
        let v = &mut s.tasks.views[i];
        v.name = name.unwrap_or(v.name.clone());
        v.query_json = query.unwrap_or(v.query_json.clone());
        v.shared = shared.unwrap_or(v.shared);
        v.position = position.filter(|p| p.is_finite()).unwrap_or(v.position);
        Ok(ret(&*v))
    })
});

export!(fn uniffi_nv_core_fn_method_core_delete_task_view(core: &Core, id: RustBuffer) -> () {
    let id = arg_str(id);
    with_me(core, |s, me| {
        let i = view_for_owner(s, &id, me)?;
        s.tasks.views.remove(i);
        Ok(())
    })
});

// ---- tags ----

fn tags_of(s: &Service, ws: &str) -> Vec<TaskTag> {
    let mut v: Vec<TaskTag> = (s.tasks.tags.iter().filter(|t| t.workspace_id == ws))
        .map(|t| TaskTag { id: t.id.clone(), name: t.name.clone(), color: t.color.clone() })
        .collect();
    v.sort_by_key(|t| t.name.to_lowercase());
    v
}

#[derive(Default)]
struct TaskTag {
    id: String,
    name: String,
    color: String,
}
persist!(TaskTag { id, name, color });

/// The tag at `id`, for a member who may change tags.
fn tag_for_edit(s: &mut Service, id: &str, me: &str) -> Result<usize, CoreError> {
    let i = s.tasks.tags.iter().position(|t| t.id == id).ok_or_else(|| CoreError::not_found("Tag"))?;
    match s.notes.member(&s.tasks.tags[i].workspace_id.clone(), me)?.as_str() {
        "viewer" => Err(CoreError::forbidden("Viewers can't change tags")),
        _ => Ok(i),
    }
}

fn tag_name_free(s: &Service, ws: &str, name: &str, except: &str) -> Result<(), CoreError> {
    match s.tasks.tags.iter().any(|t| t.workspace_id == ws && t.id != except && t.name.eq_ignore_ascii_case(name)) {
        true => Err(CoreError::server(409, &format!("A tag named \"{name}\" exists"), "conflict")),
        false => Ok(()),
    }
}

fn tag_out(t: &Tag) -> RustBuffer {
    ret(&TaskTag { id: t.id.clone(), name: t.name.clone(), color: t.color.clone() })
}

export!(fn uniffi_nv_core_fn_method_core_tags(core: &Core, workspace_id: RustBuffer) -> RustBuffer {
    let ws = arg_str(workspace_id);
    with_me(core, |s, me| s.notes.member(&ws, me).map(|_| ret(&tags_of(s, &ws))))
});

export!(fn uniffi_nv_core_fn_method_core_create_tag(core: &Core, workspace_id: RustBuffer, name: RustBuffer, color: RustBuffer) -> RustBuffer {
    let (ws, name) = (arg_str(workspace_id), name_of(&arg_str(name), "tag")?.trim_start_matches('#').to_string());
    let color = arg_opt_str(color).map(|c| check_color(&c)).transpose()?;
    with_me(core, |s, me| {
        if s.notes.member(&ws, me)? == "viewer" {
            return Err(CoreError::forbidden("Viewers can't add tags"));
        }
        tag_name_free(s, &ws, &name, "")?;
        let n = s.tasks.tags.iter().filter(|t| t.workspace_id == ws).count();
        let t = Tag { id: s.new_id("tag"), workspace_id: ws, name, color: color.unwrap_or_else(|| COLORS[n % COLORS.len()].into()) };
        s.tasks.tags.push(t.clone());
        Ok(tag_out(&t))
    })
});

export!(fn uniffi_nv_core_fn_method_core_rename_tag(core: &Core, tag_id: RustBuffer, name: RustBuffer) -> RustBuffer {
    let (id, name) = (arg_str(tag_id), name_of(&arg_str(name), "tag")?.trim_start_matches('#').to_string());
    with_me(core, |s, me| {
        let i = tag_for_edit(s, &id, me)?;
        tag_name_free(s, &s.tasks.tags[i].workspace_id, &name, &id)?;
        s.tasks.tags[i].name = name;
        Ok(tag_out(&s.tasks.tags[i]))
    })
});

export!(fn uniffi_nv_core_fn_method_core_recolor_tag(core: &Core, tag_id: RustBuffer, color: RustBuffer) -> RustBuffer {
    let (id, color) = (arg_str(tag_id), check_color(&arg_str(color))?);
    with_me(core, |s, me| {
        let i = tag_for_edit(s, &id, me)?;
        s.tasks.tags[i].color = color;
        Ok(tag_out(&s.tasks.tags[i]))
    })
});

export!(fn uniffi_nv_core_fn_method_core_delete_tag(core: &Core, tag_id: RustBuffer) -> () {
    let id = arg_str(tag_id);
    with_me(core, |s, me| {
        let i = tag_for_edit(s, &id, me)?;
        s.tasks.tags.remove(i);
        s.tasks.tasks.iter_mut().for_each(|t| t.tag_ids.retain(|x| *x != id));
        Ok(())
    })
});

// ---- teams ----

pub fn teams_of(s: &Service, ws: &str) -> Vec<TaskTeam> {
    let mut v: Vec<TaskTeam> = s.notes.teams.iter().filter(|t| t.workspace_id == ws).map(|t| t.team.clone()).collect();
    v.sort_by_key(|t| t.name.to_lowercase());
    v
}

/// The team at `id` for a manager of its workspace.
fn team_for_edit(s: &mut Service, id: &str, me: &str) -> Result<usize, CoreError> {
    let i = s.notes.teams.iter().position(|t| t.team.id == id).ok_or_else(|| CoreError::not_found("Team"))?;
    s.notes.admin(&s.notes.teams[i].workspace_id.clone(), me)?;
    Ok(i)
}

fn check_members(s: &Service, ws: &str, ids: &[String]) -> Result<Vec<String>, CoreError> {
    if let Some(bad) = ids.iter().find(|id| s.notes.role(ws, id).is_none()) {
        return Err(CoreError::invalid(&format!("{bad} is not a member of this workspace")));
    }
    let mut v = ids.to_vec();
    v.sort();
    v.dedup();
    Ok(v)
}

fn team_name_free(s: &Service, ws: &str, parent: &Option<String>, name: &str, except: &str) -> Result<(), CoreError> {
    let taken = (s.notes.teams.iter().filter(|t| t.workspace_id == ws && &t.team.parent_id == parent && t.team.id != except))
        .any(|t| t.team.name.eq_ignore_ascii_case(name));
    match taken {
        true => Err(CoreError::server(409, &format!("A team named \"{name}\" exists here"), "conflict")),
        false => Ok(()),
    }
}

export!(fn uniffi_nv_core_fn_method_core_teams(core: &Core, workspace_id: RustBuffer) -> RustBuffer {
    let ws = arg_str(workspace_id);
    with_me(core, |s, me| s.notes.member(&ws, me).map(|_| ret(&teams_of(s, &ws))))
});

export!(fn uniffi_nv_core_fn_method_core_create_team(core: &Core, workspace_id: RustBuffer, name: RustBuffer, color: RustBuffer, parent_id: RustBuffer, member_ids: RustBuffer) -> RustBuffer {
    let (ws, name) = (arg_str(workspace_id), name_of(&arg_str(name), "team")?);
    let color = arg_opt_str(color).map(|c| check_color(&c)).transpose()?;
    let (parent, members) = (arg_opt_str(parent_id).filter(|p| !p.is_empty()), arg::<Vec<String>>(member_ids));
    with_me(core, |s, me| {
        s.notes.admin(&ws, me)?;
        if let Some(p) = &parent {
            let pt = s.team(p).filter(|t| t.workspace_id == ws).ok_or_else(|| CoreError::not_found("Parent team"))?;
            if pt.team.parent_id.is_some() {
                return Err(CoreError::invalid("Teams nest one level deep"));
            }
        }
        team_name_free(s, &ws, &parent, &name, "")?;
        let member_ids = check_members(s, &ws, &members)?;
        let n = s.notes.teams.iter().filter(|t| t.workspace_id == ws).count();
        let color = color.unwrap_or_else(|| COLORS[(n + 3) % COLORS.len()].into());
        let team = TaskTeam { id: s.new_id("team"), name, color, parent_id: parent, member_ids };
        s.notes.teams.push(Team { workspace_id: ws, team: team.clone() });
        Ok(ret(&team))
    })
});

export!(fn uniffi_nv_core_fn_method_core_rename_team(core: &Core, team_id: RustBuffer, name: RustBuffer) -> RustBuffer {
    let (id, name) = (arg_str(team_id), name_of(&arg_str(name), "team")?);
    with_me(core, |s, me| {
        let i = team_for_edit(s, &id, me)?;
        let t = &s.notes.teams[i];
        team_name_free(s, &t.workspace_id, &t.team.parent_id, &name, &id)?;
        s.notes.teams[i].team.name = name;
        Ok(ret(&s.notes.teams[i].team))
    })
});

export!(fn uniffi_nv_core_fn_method_core_recolor_team(core: &Core, team_id: RustBuffer, color: RustBuffer) -> RustBuffer {
    let (id, color) = (arg_str(team_id), check_color(&arg_str(color))?);
    with_me(core, |s, me| {
        let i = team_for_edit(s, &id, me)?;
        s.notes.teams[i].team.color = color;
        Ok(ret(&s.notes.teams[i].team))
    })
});

export!(fn uniffi_nv_core_fn_method_core_set_team_members(core: &Core, team_id: RustBuffer, user_ids: RustBuffer) -> RustBuffer {
    let (id, users) = (arg_str(team_id), arg::<Vec<String>>(user_ids));
    with_me(core, |s, me| {
        let i = team_for_edit(s, &id, me)?;
        s.notes.teams[i].team.member_ids = check_members(s, &s.notes.teams[i].workspace_id, &users)?;
        Ok(ret(&s.notes.teams[i].team))
    })
});

// Deleting a team deletes its sub-teams; their tasks lose the team (team tasks become private).
export!(fn uniffi_nv_core_fn_method_core_delete_team(core: &Core, team_id: RustBuffer) -> () {
    let id = arg_str(team_id);
    with_me(core, |s, me| {
        team_for_edit(s, &id, me)?;
        let gone: Vec<String> = (s.notes.teams.iter().filter(|t| t.team.id == id || t.team.parent_id.as_deref() == Some(&id)))
            .map(|t| t.team.id.clone())
            .collect();
        s.notes.teams.retain(|t| !gone.contains(&t.team.id));
        for t in s.tasks.tasks.iter_mut().filter(|t| t.team_id.as_ref().is_some_and(|x| gone.contains(x))) {
            t.team_id = None;
            if t.audience == TaskAudience::Team {
                t.audience = TaskAudience::Private;
            }
        }
        Ok(())
    })
});
